/*
 * Shows a scrolling column of battle status-effect rows that slides in from the left and back out.
 * The constructor builds a fixed pool of eleven row views inside a table view, plus two scroll
 * arrows. UpdateItemList flattens a nested effect list into _itemList. When the row count changes
 * it rebuilds the table through CreateList; otherwise it refreshes the visible rows in place.
 * Update toggles the arrows and refreshes active rows on each call. While IsAnimation is true,
 * UpdateAnimation must be called every frame, and SetPosition should come first so the slides have
 * a rest position.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

namespace Briletro {
/// <summary>
/// Per-row data handed to a row view; buff is overwritten on each UpdateItemList, and allIndex
/// becomes the row's tag in UpdateItem.
/// </summary>
public class UIBattleBuffData
{
    public int				allIndex;
    public BattleStatusEffectInfo		buff;
    public AbilityEffectData		abilityEffect;
    
    public UIBattleBuffData()
    {
    }
}

public class LegacyUIBattleBuffList : LegacyUITableViewListener
{
    public const int Width = 160;
    public const int Height = 266;
    public const int ScrollAreaWidth = 160;
    public const int ScrollAreaHeight = 266;
    
    private enum AnimationType
    {
	    None,
        Open,
        Close,
    }

    private GameObject				_gameObject;
    private RectTransform			_rectTransform;
    private int						showMenuNum;
    /// <summary>
    /// Table view that places and scrolls the rows; it calls back into this class as its listener.
    /// </summary>
    private LegacyUITableView				_scrollArea;
    /// <summary>
    /// Row data cache that only grows: UpdateItemList reuses existing entries and appends new ones,
    /// so only the first _itemCount entries are current.
    /// </summary>
    private List<UIBattleBuffData>	_itemList = new List<UIBattleBuffData>();
    /// <summary>
    /// Fixed pool of showMenuNum row views that the table view recycles; entry 0 is the template
    /// the others are cloned from.
    /// </summary>
    private List<LegacyUIBattleBuff>		_buttonList = new List<LegacyUIBattleBuff>();
	
	
	private LegacyUIRawImage[]				_scrollArrow = new LegacyUIRawImage[2];
    
    private FieldMessageResource	_message;
    /// <summary>
    /// Row count from the previous UpdateItemList, compared with the new count to decide whether
    /// the table is rebuilt.
    /// </summary>
    private int						_itemCount;
    

    //animation
    private AnimationType			_animType		= AnimationType.None;
    private Vector2					_animOffset;
    /// <summary>
    /// Rest position from SetPosition; both slides start or end here, and every finished animation
    /// snaps back to it.
    /// </summary>
    private Vector2					_rootPosition;
    private float					_currentAnimTime;
    private float					_animDuration;
    
    public LegacyUIBattleBuffList(UICanvas uiCanvas, FieldMessageResource message, LegacyUICreator uiCreator)
    {
        _message = message;
    
        _gameObject = new GameObject("BattleBuffList");
        _rectTransform = _gameObject.AddComponent<RectTransform>();
        _gameObject.transform.SetParent(uiCanvas.canvasTransform, false);
        
        // ScrollArea
        GameObject scrollAreaObject = uiCreator.CreateTableView();
        scrollAreaObject.transform.SetParent(_gameObject.transform, false);
        _scrollArea = scrollAreaObject.GetComponent<LegacyUITableView>();
        _scrollArea.SetItemSize(Width, 40);
        _scrollArea.SetSize(ScrollAreaWidth, ScrollAreaHeight);
        _scrollArea.SetTableViewListener(this);
        // Eleven row views of 40 px are built for a 266 px viewport, which shows under seven rows
        // at a time.
        CreateMenuItems(11, uiCreator);

	    // ScrollArrows
        _scrollArrow = uiCreator.CreateScrollArrows(_gameObject.transform, true);
         
        SetSize(Width, Height);
        
        LocateObjects();
    }
    private void CreateMenuItems(int num, LegacyUICreator uiCreator)
    {
        showMenuNum = num;
        _scrollArea.ClearItems();
        _buttonList.Clear();

        RectTransform content = _scrollArea.GetContentRectTransform();			// Contents
        for (int i = 0; i < showMenuNum; ++i)
        {
            LegacyUIBattleBuff  buff;
            // Only the first row is built from scratch; the others clone its GameObject, so setup
            // done in CreateObjects carries over to every row.
            if (i<1)
            {
                buff = new LegacyUIBattleBuff(content, _message);
                buff.CreateObjects(uiCreator);
            }
            else
            {
                GameObject dupObj = GameObject.Instantiate(_buttonList[0].gameObject);
                buff = new LegacyUIBattleBuff(_message);
                buff.Duplicate(content, dupObj);
            }
            _scrollArea.AddItem(buff);
            _buttonList.Add(buff);
            
        }
    }
    public void Destroy()
    {
        // Items are cleared from the table first; the scroll area and its rows are children of
        // _gameObject, so DestroyImmediate removes them together.
        _scrollArea.ClearItems();
        
        GameObject.DestroyImmediate(_gameObject);        
    }
    public void Update()
    {
        // Arrows appear only when the content is taller than the viewport; arrow 0 hides once the
        // vertical scroll position reaches 1, and arrow 1 once it reaches 0.
        if(_scrollArea.GetContentSize().y > _scrollArea.GetSize().y) {
			if(_scrollArea.GetScrollPosition().y >= 1.0f) {
				_scrollArrow[0].SetActive(false);
			}else {
				_scrollArrow[0].SetActive(true);
			}
			
			if(_scrollArea.GetScrollPosition().y <= 0.0f) {
				_scrollArrow[1].SetActive(false);
			}else {
				_scrollArrow[1].SetActive(true);
			}
		}else {
			_scrollArrow[0].SetActive(false);
			_scrollArrow[1].SetActive(false);
		}
  
		
		// Only active row views are refreshed, so unused pool entries do no work.
		for (int i = 0; i < _buttonList.Count; ++i)
        {
            if (_buttonList[i].gameObject.activeSelf)
            	_buttonList[i].UpdateBuff();
        }
	}
    public void SetSize(int width, int height)
    {
        _rectTransform.sizeDelta = new Vector2(width, height);
    }
    public Vector2 GetSize()
    {
        return _rectTransform.sizeDelta;
    }
    public void SetPosition(float x, float y)
    {
        // Kept apart from the RectTransform because the slides move the transform away from this
        // point and back.
        _rootPosition = new Vector2(x, y);
        _rectTransform.anchoredPosition = new Vector2(x, y);
        
        LocateObjects();
    }
    private void LocateObjects()
    {
        // The arrows sit just outside the viewport: with its 266 px height and, say, a 20 px
        // arrow, arrow 0 goes to y = 133 + 10 = 143 and arrow 1 to -143.
        _scrollArrow[0].SetPosition(0, _scrollArea.GetSize().y / 2.0f + _scrollArrow[0].GetSize().y / 2.0f);
        _scrollArrow[1].SetPosition(0, -_scrollArea.GetSize().y / 2.0f - _scrollArrow[1].GetSize().y / 2.0f);
    }
    public Vector2 GetPosition()
    {
        // Returns the table view's position, not the rest position stored by SetPosition.
        return _scrollArea.GetPosition();
    }
    public void CreateList(int itemCount)
    {
        _scrollArea.Init(1, itemCount);
        
        // The loop is bounded by both the pool size and itemCount, so with fewer items than views
        // the extra views are left unassigned.
        for (int i=0;i<showMenuNum;++i)
        {
        	if (i >= itemCount)
				break;
            // Maps data row i to a pool slot: with 11 views and a start index of 3, i = 0 uses
            // slot 3 and i = 8 wraps to slot 0.
            int listIndex = (_scrollArea.GetStartIndex() + i) % showMenuNum;
            UpdateItem(listIndex, i);
        }
        // When the content fits, both arrows are hidden at once instead of waiting for the next
        // Update.
        if(_scrollArea.GetSize().y >= _scrollArea.GetContentSize().y) {
			_scrollArrow[0].SetActive(false);
			_scrollArrow[1].SetActive(false);
		}
    }
    public void SetPrevScrollPosition()
    {
        _scrollArea.SetPrevScrollPosition();
    }
    public void SetActive(bool b)
    {
        _gameObject.SetActive(b);
		
		// Arrows follow the list's active state here; Update then hides whichever ones the scroll
		// position does not need.
		for (int i = 0; i < _scrollArrow.Length; ++i)
			_scrollArrow[i].SetActive(b);
    }
    public bool IsActive()
    {
        return _gameObject.activeSelf;
    }
    public void SetEnabled(bool b)
    {
        _scrollArea.SetEnableControl(b);
    }
    public void UpdateItem(int startIndex, int allIndex)
    {
        // startIndex picks the pool view and allIndex the data entry; CreateList keeps both in
        // range by wrapping the pool index and bounding i by itemCount.
        LegacyUIBattleBuff button = _buttonList[startIndex];
        UIBattleBuffData item = _itemList[allIndex];

		button.tag = item.allIndex;
        button.SetBuff(item);
    }
    public void UpdateItemList(BattleStatusEffectList effectList)
    {
    	// Flattens the groups in order: two groups holding 3 and 2 effects fill entries 0 to 4 and
    	// give a count of 5.
    	int listIndex = 0;
    	for (int i=0;i<effectList.effectNum;++i)
    	{
    		for (int j=0;j<effectList.effects[i].effectNum;++j)
    		{
    			BattleStatusEffectInfo buff = effectList.effects[i].effects[j];
    			
	            if (listIndex >= _itemList.Count)
	            {
	                _itemList.Add(new UIBattleBuffData());
	            }
	            _itemList[listIndex].buff = buff;
	            ++listIndex;
    		}
    	}
        
        // A changed count triggers a full rebuild, after which the previous scroll position is
        // restored; an equal count only refreshes the visible rows.
        if (_itemCount != listIndex)
        {
            CreateList(listIndex);
            SetPrevScrollPosition();
        }
        else
        {
            for (int i = 0; i < _buttonList.Count; ++i)
            {
                if (_buttonList[i].gameObject.activeSelf)
                	_buttonList[i].UpdateBuff();
            }
        }
        
        // Stored after the comparison above, so the next call compares against this count.
        _itemCount = listIndex;
    }
    /// <summary>
    /// Pointer events from the table are accepted but have no effect; the rows do nothing when
    /// pressed.
    /// </summary>
    public void OnPointerDown(PointerEventData e, int viewIndex)
    {
        
    }
    public void OnPointerUp(PointerEventData e, int viewIndex)
    {
        
    }
    
    
    public void StartOpenAnimation()
    {
        _animType        = AnimationType.Open;
        _currentAnimTime = 0;
        _animDuration    = 0.2f;
        // The slide starts one list width to the left of the rest position (160 px at the default
        // size) and moves right into place; input stays off until it ends.
        _animOffset      = new Vector2(-GetSize().x, 0);
        _rectTransform.anchoredPosition = _rootPosition + _animOffset;
        
        SetEnabled(false);
        SetActive(true);
    }
    public void StartCloseAnimation()
    {
        _animType        = AnimationType.Close;
        _currentAnimTime = 0;
        _animDuration    = 0.15f;
        _animOffset      = new Vector2(-GetSize().x, 0);
        // Closing starts at the rest position and slides one width left; the list stays visible
        // until UpdateAnimation deactivates it.
        _rectTransform.anchoredPosition = _rootPosition;
        
        SetEnabled(false);
    }
    public bool IsAnimation()
    {
        return _animType != AnimationType.None;
    }
    public void UpdateAnimation()
    {
        if (_animType == AnimationType.None) return;
        
        _currentAnimTime += Time.deltaTime;
        
        // t is the elapsed fraction of the duration; the exact end position is set separately once
        // the duration has passed.
        float t = _currentAnimTime / _animDuration;
        switch (_animType)
        {
        case AnimationType.Open:
            _rectTransform.anchoredPosition = MathHelper.Lerp(_rootPosition + _animOffset, _rootPosition, EaseHelper.QuadEaseOut(t));
            break;
        case AnimationType.Close:
            _rectTransform.anchoredPosition = MathHelper.Lerp(_rootPosition, _rootPosition + _animOffset, EaseHelper.QuadEaseOut(t));
            break;
        }
        
        // On completion an open re-enables input and a close deactivates the list; both end with
        // the transform at the rest position, so the next open starts from a known place.
        if (_currentAnimTime >= _animDuration)
        {
            if (_animType == AnimationType.Open)
            {
                SetEnabled(true);
            }
            else
            {
                SetActive(false);
            }
            
            _rectTransform.anchoredPosition = _rootPosition;
            
            _animType = AnimationType.None;
        }
    }
}

}
