/*
 * Builds, fills and hit-tests one row of a quest list table view. A row gets its child images and
 * texts in one of two ways: CreateObjects makes them under rectTransform, and Duplicate binds the
 * fields by index to the children of an existing GameObject. One of the two must run before
 * SetData, SetButtonType or GetPushedButtonFlag, since all three dereference those fields. SetData
 * takes one of two paths: rows with UIQuestItemData show quest name, progress fraction, time
 * limit, sequence and category, and all other rows show name, explanation, a minute-based time
 * limit and the button. Every message text comes from the FieldMessageResource given to the
 * constructor.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace Briletro{
public class LegacyUIQuestEventListItem : LegacyUITableViewItemBase
{
	/// <summary>
	/// Appearance chosen by SetButtonType. Dungeon has no case there, so passing it leaves the
	/// button as it was.
	/// </summary>
	public enum ButtonType
	{
		Invisible,
		Order,
		Cancel,
		Dungeon,
	}

	/// <summary>
	/// Row size in pixels. CreateObjects passes the same 512 by 136 to SetSize.
	/// </summary>
	public const int Width = 512;
	public const int Height = 136;

	/// <summary>
	/// Holds the last value passed to SetData, stored after the row is filled whichever branch ran.
	/// Duplicate does not set it.
	/// </summary>
	public UIQuestEventItemData questEventData;

	/// <summary>
	/// Source of every text the row shows. SetData and SetButtonType read its questMenuMessage, so
	/// it must be set before they run.
	/// </summary>
	FieldMessageResource _message;

	LegacyUIRawImage _baseImage;
	LegacyUIRawImage _progressBaseImage;
	LegacyUIRawImage _progressImage;
	CustomText _progressText;
	LegacyUIRawImage _lineImage;		
	CustomText _nameText;
	CustomText _explanationText;
	CustomText _buttonText;
	LegacyUIRawImage _button;
	CustomText _limitTimeText;
	LegacyUIRawImage _limitTimeBaseImage;
	CustomText _questSequenceText;
	LegacyUIRawImage _keyQuestIconImage;	
	LegacyUIRawImage _keyQuestImage;
	LegacyUIRawImage _questCategoryImage;

	/// <summary>
	/// Sets no parent or anchor here. Duplicate can supply the GameObject and rectTransform later.
	/// </summary>
	public LegacyUIQuestEventListItem(FieldMessageResource message)
	{
		_message = message;
	}

	public LegacyUIQuestEventListItem(RectTransform parent, FieldMessageResource message)
		: base(parent)
	{
		_message = message;
		rectTransform.SetAnchor(RectTransformAnchor.UpperLeft);

	}

	/// <summary>
	/// Creates fifteen children: nine images and six texts. Duplicate reads children back by index
	/// in exactly the order these blocks run, so inserting, removing or reordering a block here
	/// needs the same change there. The key quest icon, category image and key quest label start
	/// hidden until SetData shows them.
	/// </summary>
	public void CreateObjects(LegacyUICreator uiCreator)
	{

		var commonTex = UIResource.getResource(UIPreset.GetCommonTexture());
		var localizeTex = UIResource.getResource(UIPreset.GetLocalizeTexture());
		var normalFontColor = UIPreset.GetNormalTextColor();

		_baseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
		_baseImage.SetParent(rectTransform);
		_baseImage.SetAnchor(RectTransformAnchor.Center);
		_baseImage.SetImage(commonTex);
		_baseImage.SetUVPixel(512, 88, 56, 56);
		_baseImage.SetNinePatchBorder(24, 24, 24, 24);
		// The base image is 140 high, 4 more than the row's Height of 136.
		_baseImage.SetSize(512, 140);

		_progressBaseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
		_progressBaseImage.SetParent(rectTransform);
		_progressBaseImage.SetAnchor(RectTransformAnchor.Center);
		_progressBaseImage.SetImage(commonTex);
		_progressBaseImage.SetUVPixel(800, 328, 24, 24);
		_progressBaseImage.SetNinePatchBorder(8, 0, 8, 0);
		_progressBaseImage.SetSize(220, 24);
		_progressBaseImage.SetPosition(-118, -54);

		_lineImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
		_lineImage.SetParent(rectTransform);
		_lineImage.SetAnchor(RectTransformAnchor.Center);
		_lineImage.SetImage(commonTex);
		_lineImage.SetUVPixel(536, 496, 24, 8);
		_lineImage.SetNinePatchBorder(8, 0, 8, 0);
		_lineImage.SetSize(488, 8);
		_lineImage.SetPosition(0, 17);

		_nameText = uiCreator.CreateClipRectText();
		_nameText.transform.SetParent(rectTransform, false);
		_nameText.rectTransform.SetAnchor(RectTransformAnchor.UpperLeft);
		_nameText.alignment = TextAnchor.UpperLeft;
		_nameText.color = normalFontColor;
		_nameText.SetFontSize(22);
        var nameTextSize = new Vector2(374, 22);
		_nameText.rectTransform.sizeDelta = nameTextSize;
		// Half the size is added to each offset: x = 42 + 374 * 0.5 = 229 and y = -(23 + 22 * 0.5)
		// = -34.
		_nameText.rectTransform.anchoredPosition = new Vector2(42 + nameTextSize.x * 0.5f, -(23 + nameTextSize.y * 0.5f));

		_explanationText = uiCreator.CreateClipRectText();
		_explanationText.transform.SetParent(rectTransform, false);
		_explanationText.rectTransform.SetAnchor(RectTransformAnchor.Center);
		_explanationText.alignment = TextAnchor.UpperLeft;
		_explanationText.color = normalFontColor;		
		_explanationText.SetFontSize(22);
		_explanationText.rectTransform.sizeDelta = new Vector2(0.0f, 66);
		// The y position works out to -(2 + 66 / 2) + 11 = -24, and x is fixed at -236.
		_explanationText.rectTransform.anchoredPosition = new Vector2(-236, -(2 + _explanationText.rectTransform.sizeDelta.y / 2f) + 11);

		_button = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
		_button.SetParent(rectTransform);
		_button.SetAnchor(RectTransformAnchor.LowerRight);
		_button.SetImage(commonTex);
		_button.SetUVPixel(584, 400, 56, 48);
		_button.SetNinePatchBorder(24, 0, 24, 0);
		_button.SetSize(104, 48);
		// The button text below uses the same anchor and the same position (-76, 56), so the label
		// sits over this image.
		_button.SetPosition(-76, 56);

		_keyQuestIconImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.ClipRect, uiCreator);
		_keyQuestIconImage.SetParent(rectTransform);
		_keyQuestIconImage.SetAnchor(RectTransformAnchor.UpperLeft);
		_keyQuestIconImage.SetImage(commonTex);
		_keyQuestIconImage.SetUVPixel(416, 288, 24, 24);
		_keyQuestIconImage.SetSize(24, 24);
		_keyQuestIconImage.SetPosition(24, -34);
		_keyQuestIconImage.SetActive(false);

		_buttonText = uiCreator.CreateClipRectText();
		_buttonText.transform.SetParent(rectTransform, false);
		_buttonText.rectTransform.SetAnchor(RectTransformAnchor.LowerRight);
		_buttonText.alignment = TextAnchor.MiddleCenter;
		_buttonText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
		_buttonText.SetOutlineEnabled(true);
		_buttonText.SetOutlineColor(new Color32(180, 68, 1, 255));
		_buttonText.SetFontSize(22);
		_buttonText.rectTransform.anchoredPosition = new Vector2(-76, 56);

		_limitTimeBaseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
		_limitTimeBaseImage.SetParent(rectTransform);
		_limitTimeBaseImage.SetAnchor(RectTransformAnchor.MiddleLeft);
		_limitTimeBaseImage.SetImage(commonTex);
		_limitTimeBaseImage.SetUVPixel(800, 328, 24, 24);
		_limitTimeBaseImage.SetNinePatchBorder(8, 0, 8, 0);
		_limitTimeBaseImage.SetSize(200, 24);
		// The limit time text uses this same MiddleLeft anchor and position (-115, -13), so it is
		// drawn on this base.
		_limitTimeBaseImage.SetPosition(-115, -13);

		_progressImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.ClipRect, uiCreator);
		_progressImage.SetParent(rectTransform);
		_progressImage.SetAnchor(RectTransformAnchor.Center);
		_progressImage.SetImage(localizeTex);
		_progressImage.SetUVPixel(512, 208, 80, 24);
		_progressImage.SetSize(80, 24);
		_progressImage.SetPosition(-176, -50);

		_questCategoryImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.ClipRect, uiCreator);
		_questCategoryImage.SetParent(rectTransform);
		_questCategoryImage.SetAnchor(RectTransformAnchor.UpperLeft);
		_questCategoryImage.SetImage(localizeTex);
		// No UV is set here. SetData picks the strip for each QuestCategory before showing the
		// image.
		_questCategoryImage.SetSize(184, 24);
		_questCategoryImage.SetPosition(106, -12);
		_questCategoryImage.SetActive(false);

		_keyQuestImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.ClipRect, uiCreator);
		_keyQuestImage.SetParent(rectTransform);
		_keyQuestImage.SetAnchor(RectTransformAnchor.UpperLeft);
		_keyQuestImage.SetImage(localizeTex);
		_keyQuestImage.SetUVPixel(896, 176, 96, 24);
		_keyQuestImage.SetSize(96, 24);
		_keyQuestImage.SetPosition(244, -12);
		_keyQuestImage.SetActive(false);        

		_limitTimeText = uiCreator.CreateClipRectText();
		_limitTimeText.transform.SetParent(rectTransform, false);
		_limitTimeText.rectTransform.SetAnchor(RectTransformAnchor.MiddleLeft);
		_limitTimeText.alignment = TextAnchor.MiddleCenter;
		_limitTimeText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
		_limitTimeText.SetFontSize(16);
		_limitTimeText.rectTransform.sizeDelta = new Vector2(0.0f, 16.0f);
		_limitTimeText.rectTransform.anchoredPosition = new Vector2(-115, -13);

		_progressText = uiCreator.CreateClipRectText();
		_progressText.transform.SetParent(rectTransform, false);
		_progressText.rectTransform.SetAnchor(RectTransformAnchor.LowerRight);
		_progressText.alignment = TextAnchor.MiddleCenter;
		_progressText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
		_progressText.SetOutlineEnabled(true);
		_progressText.SetOutlineColor(UIGlobal.NORMAL_TEXT_COLOR_BLACK);
		_progressText.SetFontSize(22);
		_progressText.rectTransform.sizeDelta = new Vector2(0.0f, 22.0f);
		_progressText.rectTransform.anchoredPosition = new Vector2(-334, 18);

		_questSequenceText = uiCreator.CreateClipRectText();
		_questSequenceText.transform.SetParent(rectTransform, false);
		_questSequenceText.rectTransform.SetAnchor(RectTransformAnchor.MiddleLeft);
		_questSequenceText.alignment = TextAnchor.UpperLeft;
		_questSequenceText.color = normalFontColor;
		_questSequenceText.SetFontSize(22);
        var _questSequenceTextSize = new Vector2(132, 22);
		_questSequenceText.rectTransform.sizeDelta = _questSequenceTextSize;
		// The position works out to x = -(22 + 132 * 0.5) = -88 and y = -(23 + 22 * 0.5) = -34.
		_questSequenceText.rectTransform.anchoredPosition = new Vector2(-(22 + _questSequenceTextSize.x * 0.5f), -(23 + _questSequenceTextSize.y * 0.5f));

		SetSize(512.0f, 136.0f);

	}


	/// <summary>
	/// Rebinds this wrapper to an existing row object instead of building new children. It adopts
	/// res as gameObject, reparents it under parent, and wraps each child by index. res must hold
	/// its children in CreateObjects' order, with a RawImage or CustomText on each matching slot.
	/// _message stays as the constructor set it.
	/// </summary>
	public void Duplicate(RectTransform parent, GameObject res)
	{
		_parent = parent;
		gameObject = res;
		rectTransform = res.GetComponent<RectTransform>();
		// Passing false keeps the row's local position, rotation and scale rather than its world
		// placement.
		rectTransform.SetParent(parent, false);

		int index = 0;
		Transform t = res.transform;
		_baseImage     = new LegacyUIRawImage(t.GetChild(index++).GetComponent<RawImage>());
		_progressBaseImage = new LegacyUIRawImage(t.GetChild(index++).GetComponent<RawImage>());
		_lineImage      = new LegacyUIRawImage(t.GetChild(index++).GetComponent<RawImage>());
		_nameText      = t.GetChild(index++).GetComponent<CustomText>();
		_explanationText = t.GetChild(index++).GetComponent<CustomText>();         
		_button        = new LegacyUIRawImage(t.GetChild(index++).GetComponent<RawImage>());
		_keyQuestIconImage    = new LegacyUIRawImage(t.GetChild(index++).GetComponent<RawImage>());
		_buttonText    = t.GetChild(index++).GetComponent<CustomText>();
		_limitTimeBaseImage = new LegacyUIRawImage(t.GetChild(index++).GetComponent<RawImage>());
		_progressImage = new LegacyUIRawImage(t.GetChild(index++).GetComponent<RawImage>());        
		_questCategoryImage    = new LegacyUIRawImage(t.GetChild(index++).GetComponent<RawImage>());
		_keyQuestImage = new LegacyUIRawImage(t.GetChild(index++).GetComponent<RawImage>());
		_limitTimeText = t.GetChild(index++).GetComponent<CustomText>();            
		_progressText  = t.GetChild(index++).GetComponent<CustomText>();        
		_questSequenceText = t.GetChild(index++).GetComponent<CustomText>();         

	}

	/// <summary>
	/// Invisible hides both the button image and its label. Order and Cancel each reset the UV
	/// strip, nine-patch border, outline colour and text before showing them, so switching from one
	/// to the other overwrites the earlier look completely.
	/// </summary>
	public void SetButtonType(ButtonType type)
	{
		switch(type)
		{
		case ButtonType.Invisible:
			_button.SetActive(false);
			_buttonText.gameObject.SetActive(false);
			break;
		case ButtonType.Order:
			_button.SetUVPixel(584, 400, 56, 48);
			_button.SetNinePatchBorder(24, 0, 24, 0);
			_buttonText.SetOutlineColor(new Color32(180, 68, 1, 255));
			_buttonText.text = _message.questMenuMessage.GetMessage(1101);
			_button.SetActive(true);
			_buttonText.gameObject.SetActive(true);
			break;
		case ButtonType.Cancel:
			_button.SetUVPixel(640, 400, 56, 48);
			_button.SetNinePatchBorder(24, 0, 24, 0);
			_buttonText.SetOutlineColor(new Color32(106, 0, 0, 255));
			_buttonText.text = _message.questMenuMessage.GetMessage(1102);
			_button.SetActive(true);
			_buttonText.gameObject.SetActive(true);
			break;
		}
	}

	public RectTransform GetButtonTransform()
	{
		return _button.GetRectTransform();
	}

	/// <summary>
	/// Fills the row from data and stores data in questEventData at the end. When
	/// data.UIQuestItemData is non-null, the quest path runs and never touches the button, so the
	/// button's state comes from SetButtonType. Otherwise the event path fills everything from
	/// data's own fields and always shows the button.
	/// </summary>
	public void SetData(UIQuestEventItemData data)
	{
		var questData = data.UIQuestItemData;
		if(questData != null)
		{
			_nameText.text = questData.questData.questTitleName;

			string explanation = string.Empty;
			// A positive denominator marks countable progress. With 0 or less, the fraction text,
			// its base and its label image are hidden. The earlier fraction text is left in place
			// but not shown.
			bool isQuestProcess = (questData.denominator > 0);
			
			if(isQuestProcess)
			{
                _progressText.text = TextUtil.CommonFraction(questData.numerator, questData.denominator);

			}

			if(questData.progress != null)
			{
				explanation = questData.progress.journal;
			}

            _progressText.gameObject.SetActive(isQuestProcess);
            _progressBaseImage.SetActive(isQuestProcess);
            _progressImage.SetActive(isQuestProcess);

            _explanationText.text = explanation;
			
			// Days take priority over hours and minutes. Example: limitDay 0, limitHour 2 and
			// limitMinute 5 pick message 1201 filled with "2" and "5". When all three are zero,
			// the text is cleared and its base image is hidden.
			if(questData.limitDay > 0)
			{
				_limitTimeText.text = TextUtil.Replace(_message.questMenuMessage.GetMessage(1202), questData.limitDay.ToString(), questData.limitHour.ToString(), questData.limitMinute.ToString());
				
				_limitTimeBaseImage.SetActive(true);
			}
			else if(questData.limitHour > 0 || questData.limitMinute > 0)
			{
				_limitTimeText.text = TextUtil.Replace(_message.questMenuMessage.GetMessage(1201), questData.limitHour.ToString(), questData.limitMinute.ToString());
				
				_limitTimeBaseImage.SetActive(true);
			}
			else
			{
				_limitTimeText.text = string.Empty;
				
				_limitTimeBaseImage.SetActive(false);
			}

			//依頼で一連続きのクエストならX/Yで表す
			if(questData.isOffer && questData.progressList != null)
			{
				// The total is the sequence of the last progressList entry, plus one when
				// clearBitNum is positive. Example: last sequence 3 and clearBitNum 2 give
				// maxSequence 4. Sequence 2 then shows message 1305 with "2" and "4", while
				// sequence 4 shows nothing.
				int maxSequence = questData.progressList[questData.progressList.Count - 1].sequence;
                if ( questData.questData.clearBitNum > 0 ) maxSequence++;

				//ソートによって一覧の最後に表示される場合は表示しない
				if(questData.sequence < maxSequence)
				{
					_questSequenceText.text = TextUtil.Replace(_message.questMenuMessage.GetMessage(1305), questData.sequence.ToString(), maxSequence.ToString());
				}
				else
				{
					_questSequenceText.text = string.Empty;
				}
			}
			else
			{
				_questSequenceText.text = string.Empty;
			}
			
			// Each of the three listed categories picks its own 368 by 48 strip, with v stepping
			// down 48 pixels per category. Any other category hides the image.
			switch(questData.questData.questCategory)
			{
			case QuestCategory.Main:

				_questCategoryImage.SetUVPixel(512, 320, 368, 48);
				_questCategoryImage.SetActive(true);
				break;
				
			case QuestCategory.Sub:

				_questCategoryImage.SetUVPixel(512, 368, 368, 48);
				_questCategoryImage.SetActive(true);
				break;
				
			case QuestCategory.Job:

				_questCategoryImage.SetUVPixel(512, 416, 368, 48);
				_questCategoryImage.SetActive(true);
				break;
				
			default:
				_questCategoryImage.SetActive(false);
				break;
			}

			// The icon and the label are shown or hidden together by the same flag.
			_keyQuestIconImage.SetActive(questData.keyQuest);
			_keyQuestImage.SetActive(questData.keyQuest);
		}
		else
		{
			// Event path. It hides every quest-only element and clears the sequence text. The
			// time-limit base stays visible here even when the text below ends up empty.
			_limitTimeBaseImage.SetActive(true);
			
			_progressText.gameObject.SetActive(false);
			
			_progressImage.SetActive(false);
			_progressBaseImage.SetActive(false);
			_keyQuestIconImage.SetActive(false);
			_keyQuestImage.SetActive(false);
			_questCategoryImage.SetActive(false);
			
			_questSequenceText.text = string.Empty;
			
			_nameText.text = data.name;
			_explanationText.text = data.explanation;

            // When intervalMstId is 0 or any week flag is set, limitMinute alone is read as a
            // total minute count, and limitDay and limitHour are not used. Example: limitMinute
            // 1500 gives hour 1500 / 60 % 24 = 1 and minute 0, which uses message 5003.
            // limitMinute 45 gives hour 0, which uses message 5004 with "45". The % 24 drops whole
            // days.
            if (data.questEventData.intervalMstId == 0 || data.questEventData.HasAnyWeekFlags())
            {
                var hour = data.limitMinute / 60 % 24;
                var minute = data.limitMinute % 60;
                if (hour > 0)
                {
                    _limitTimeText.text = TextUtil.Replace( _message.questMenuMessage.GetMessage(5003), hour.ToString(), minute.ToString() );
                }
                else
                {
                    _limitTimeText.text = TextUtil.Replace( _message.questMenuMessage.GetMessage(5004), minute.ToString() );
                }
            }
            else if (data.limitDay > 0)
            {
                _limitTimeText.text = TextUtil.Replace(_message.questMenuMessage.GetMessage(1202), data.limitDay.ToString(), data.limitHour.ToString(), data.limitMinute.ToString());
            }
            else if (data.limitHour > 0 || data.limitMinute > 0)
            {
                _limitTimeText.text = TextUtil.Replace(_message.questMenuMessage.GetMessage(1201), data.limitHour.ToString(), data.limitMinute.ToString());
            }
            else
            {
                _limitTimeText.text = string.Empty;
            }
			
			// isquestEvent picks the label message, the button strip and the outline colour. Both
			// branches set all three, so a reused row never keeps the other look.
			if(data.isquestEvent)
			{
				_buttonText.text = _message.questMenuMessage.GetMessage(5023);
				_button.SetUVPixel(640, 400, 56, 48);
				_buttonText.SetOutlineColor(new Color32(17, 2, 109, 255));
			}
			else
			{
				_buttonText.text = _message.questMenuMessage.GetMessage(5001);
				_button.SetUVPixel(584, 400, 56, 48);
				_buttonText.SetOutlineColor(new Color32(180, 68, 1, 255));
			}
			
			// The button is always shown on this path, even if an earlier SetButtonType(Invisible)
			// hid it.
			_button.SetActive(true);
			_buttonText.gameObject.SetActive(true);
		}

		questEventData = data;
	}

	/// <summary>
	/// Reports whether a pointer event landed on the button. An inactive button never counts.
	/// Otherwise e.position is tested against the button's rectangle using the camera recorded at
	/// press time.
	/// </summary>
	public bool GetPushedButtonFlag(PointerEventData e)
	{
		if(!_button.IsActive())
		{
			return false;
		}
		
		bool select = false;
		
		if(_button.GetRectTransform().RectangleContainsScreenPoint(e.position, e.pressEventCamera))
		{
			select = true;
		}
		
		return select;
	}    
}
}
