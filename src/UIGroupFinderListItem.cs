/*
 * Builds and fills one row of a group-finder list: a nine-patch background, a selection frame over
 * it, a name text on the left and a level text on the right. The first row is built by
 * CreateObjects. Further rows rebind to a cloned GameObject through Duplicate, which expects the
 * children in the order CreateObjects adds them. SetData writes the row from a data object,
 * deriving selection, grayout and texts. GetPushedFlag hit-tests a pointer event against the
 * background.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Briletro {
	public class UIGroupFinderListItem : LegacyUITableViewItemBase {
		/// <summary>
		/// Row size applied by SetSize at the end of CreateObjects; the background and frame images
		/// themselves are sized 512×84.
		/// </summary>
		public const int Width = 512;
		public const int Height = 80;
		
		/// <summary>
		/// The data last passed to SetData; the list menu reads it to match rows to data when
		/// selecting, graying out and handling taps.
		/// </summary>
		public UIGroupFinderListItemData itemContentData = null;
		
		private LegacyUIRawImage uiBaseImage;
		private LegacyUIRawImage uiSelectedFrame;
		private CustomText textContentName;
		private CustomText textNeedLevel;
		
		public UIGroupFinderListItem(RectTransform parentTransform):base(parentTransform) {
			rectTransform.SetAnchor( RectTransformAnchor.TopLeft );
		}
		
		public UIGroupFinderListItem() {}
		
		public void CreateObjects(LegacyUICreator uiCreator) {
			UnityEngine.Object commonterxture = UIResource.getResource( UIPreset.GetCommonTexture() );
			Color normalTextColor = UIPreset.GetNormalTextColor();
			
			uiBaseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect,uiCreator);
			uiBaseImage.SetParent( rectTransform );
			uiBaseImage.SetAnchor( RectTransformAnchor.Center );
			uiBaseImage.SetImage( commonterxture );
			// Both images take a 56×56 pixel region of the common texture as a nine-patch with 24
			// px borders, stretched to 512×84; the frame uses a different region at x 736.
			uiBaseImage.SetUVPixel( 512, 88, 56, 56 );
			uiBaseImage.SetNinePatchBorder( 24.0f, 24.0f, 24.0f, 24.0f );
			uiBaseImage.SetSize( 512.0f, 84.0f );
			
			uiSelectedFrame = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect,uiCreator);
			uiSelectedFrame.SetParent( rectTransform );
			uiSelectedFrame.SetAnchor( RectTransformAnchor.Center );
			uiSelectedFrame.SetImage( commonterxture );
			uiSelectedFrame.SetUVPixel( 736, 88, 56, 56 );
			uiSelectedFrame.SetNinePatchBorder( 24.0f, 24.0f, 24.0f, 24.0f );
			uiSelectedFrame.SetSize( 512.0f, 84.0f );
			
			//------
			textContentName = uiCreator.CreateClipRectText();
			textContentName.transform.SetParent( rectTransform,false );
			textContentName.rectTransform.SetAnchor( RectTransformAnchor.Left );
			textContentName.alignment = TextAnchor.MiddleLeft;
			textContentName.color = normalTextColor;
			textContentName.SetFontSize( 22 );
			textContentName.rectTransform.sizeDelta = new Vector2( 0, 22 );
			// The name text sits 24 px in from the left edge and the level text 24 px in from the
			// right, both on the vertical center.
			textContentName.rectTransform.anchoredPosition = new Vector2( 24.0f, 0-0 );
			
			//------
			textNeedLevel = uiCreator.CreateClipRectText();
			textNeedLevel.transform.SetParent( rectTransform, false );
			textNeedLevel.rectTransform.SetAnchor( RectTransformAnchor.Right );
			textNeedLevel.alignment = TextAnchor.MiddleRight;
			textNeedLevel.color = normalTextColor;
			textNeedLevel.SetFontSize( 22 );
			textNeedLevel.rectTransform.sizeDelta = new Vector2( 0, 22 );
			textNeedLevel.rectTransform.anchoredPosition = new Vector2( 0-24.0f,0-0 );
			
			SetSize( Width,Height );
			// New rows start unselected and ungrayed; SetData later sets the frame from the data's
			// selected flag.
			SetSelected( false );
		}
		
		public void Duplicate(RectTransform parentTransform,GameObject baseObject) {
			_parent = parentTransform;
			gameObject = baseObject;
			rectTransform = gameObject.GetComponent<RectTransform>();
			rectTransform.SetParent( _parent,false );
			
			// Children are fetched by index 0 to 3 in the order CreateObjects created them:
			// background, frame, name text, level text. Any change to that order or to the child
			// count in CreateObjects has to be mirrored here.
			int i = 0;
			Transform t = gameObject.transform;
			uiBaseImage = new LegacyUIRawImage(t.GetChild(i++).GetComponent<RawImage>());
			uiSelectedFrame = new LegacyUIRawImage(t.GetChild(i++).GetComponent<RawImage>());
			textContentName = t.GetChild(i++).GetComponent<CustomText>();
			textNeedLevel = t.GetChild(i++).GetComponent<CustomText>();
		}

		public void SetData(UIGroupFinderListItemData itemData, FieldMessageResource messageResource) {
			itemContentData = itemData;
			// The row is grayed out if any of the three flags is set; outOfInterval affects only
			// the grayout, not the texts.
			bool grayout = itemData.showConditionUnmatched || itemData.entryConditionUnmatched || itemData.outOfInterval;
			SetSelected( itemData.selected );
			SetGrayout( grayout );
			// With an unmet show condition the row shows a hint built from the quest title instead
			// of the content name, and the sequence picks the message: 0 uses 110 with the title,
			// a positive value uses 111 with the title and the number (sequence 3 passes "3"), and
			// a negative value uses 112.
			if(itemData.showConditionUnmatched) {
				//表示条件未達成
				if(itemData.showConditionQuestSequence == 0) {
					textContentName.text = TextUtil.Replace(messageResource.groupFinderMenuMessage.GetMessage(110), itemData.showConditionQuestTitle);
				} else if(itemData.showConditionQuestSequence > 0) {
					textContentName.text = TextUtil.Replace(messageResource.groupFinderMenuMessage.GetMessage(111), itemData.showConditionQuestTitle, itemData.showConditionQuestSequence.ToString());
				} else {
					textContentName.text = TextUtil.Replace(messageResource.groupFinderMenuMessage.GetMessage(112), itemData.showConditionQuestTitle);
				}
			} else {
				textContentName.text = itemContentData.contentData.contentName;
			}
			// The level text is written for every row, including rows whose show condition is
			// unmet.
			textNeedLevel.text = TextUtil.Replace(messageResource.groupFinderMenuMessage.GetMessage(105), itemContentData.needLevel.ToString());
		}
		
		public void SetSelected(bool b) {
			uiSelectedFrame.SetActive( b );
		}
		
		public void SetGrayout(bool b) {
			if( b ) {
				uiBaseImage.SetColor( UIGlobal.GRAYOUT_COLOR );
			} else {
				// Opaque white, which leaves the texture's colors untinted.
				uiBaseImage.SetColor( new Color32( 0xFF,0xFF,0xFF,0xFF ) );
			}
		}
		
		public bool GetPushedFlag(PointerEventData e) {
			// Hit-tests the event's screen position against the background's rect, using the
			// camera that handled the press.
			if( RectTransformExtension.RectangleContainsScreenPoint( uiBaseImage.GetRectTransform(),e.position,e.pressEventCamera ) ) {
				return true;
			}
			return false;
		}
	}
}
