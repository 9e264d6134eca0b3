/*
 * Shows one player's five-card hand and animates it between three layouts: a collapsed stack, a
 * full-size spread and a shrunk corner layout used in battle. The constructor builds the cards
 * under one root object. Update must run every frame: it first waits until every card has loaded,
 * then advances whichever animation a Start method, a tap or a removal has flagged. The player's
 * own hand also gets a tap gesture and a confirm button. OnTap toggles the selected card, and
 * callers read GetSelectButtonPushedFlag and GetSelectedCardID to learn the choice.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Briletro
{
    public class LegacyUIAlstCardBattleDeck
    {
        public enum ShowMode
        {
            Close,
            Open,
        }

        public enum DeckHolder
        {
            MySelf,
            Opponent,
        }

        private enum LoadState
        {
            Loading,
            Loaded,
        }

        private enum State
        {
            CloseHand,
            OpenHand,
            BattleHand,
        }

        /// <summary>
        /// Number of card IDs read from the deck data at creation, so the deck's cardID must hold
        /// at least this many entries.
        /// </summary>
        public const int CardNumInOneDeck = 5;
        /// <summary>
        /// Size of the root for a full hand: 820 is five cards at 164 units each, the spacing used
        /// by OpenHandAnimation and by the resize after a removal.
        /// </summary>
        private const int Width = 820;
        private const int Height = 256;

        /// <summary>
        /// Root scale in the battle layout. StartHandBattle also uses it to scale the root's
        /// half-size when it works out the corner position.
        /// </summary>
        private const float DeckScaleBattle = 0.4f;
        private const float DeckScaleDefault = 1f;

        private AlstCardDeck _deck;

        private UICanvas _uiCanvas;
        private LegacyUICreator _uiCreator;

        private MasterAlstCardData _masterData;

        private AlstCardBattleDeckControlGesture _gesture;
        private LegacyUIAnimationObjectNew _rootObject;

        /// <summary>
        /// Cards in display order. Indices here match _currentSelectedCard and the slot positions
        /// in OpenHandAnimation.
        /// </summary>
        private List<LegacyUIAlstCard> _card;

        private LegacyUIRawImageButton _selectButton;

        private DeckHolder _holder;

        /// <summary>
        /// Layout the next animation heads toward. Only the Start methods set it, and each one does
        /// nothing when the hand is already in its state.
        /// </summary>
        private State _state;
        /// <summary>
        /// The constructor never assigns this, so it starts at Loading, the enum's first member,
        /// and Update waits for the cards before animating anything.
        /// </summary>
        private LoadState _loadState;

        /// <summary>
        /// Tracks _card.Count. Both removal methods decrement it whenever they remove a list entry.
        /// </summary>
        private int _cardNum;

        private bool _isAnimation;

        /// <summary>
        /// Elapsed seconds and total length of the current animation. Every starter resets the
        /// first to zero and sets the second: 0.3 s for a layout or selection change, 0.5 s after a
        /// removal.
        /// </summary>
        private float _animTimeCount;
        private float _allAnimTime;

        private Vector2 _startRootPosition;
        private Vector2 _targetRootPosition;

        private float _startScale;
        private float _targetScale;

        /// <summary>
        /// Index into _card of the raised card, or -1 when no card is selected.
        /// </summary>
        private int _currentSelectedCard;

        public LegacyUIAlstCardBattleDeck(
            UICanvas uiCanvas,
            LegacyUICreator uiCreator,
            AlstCardDeck deckData,
            UIResourceManager resourceManager,
            AlstCardCommonUIResourceCache commonResource,
            MasterAlstCardData masterData,
            DeckHolder holder
            )
        {
            _uiCanvas = uiCanvas;
            _uiCreator = uiCreator;
            _deck = deckData;
            _masterData = masterData;
            _holder = holder;

            _state = State.CloseHand;
            _cardNum = CardNumInOneDeck;
            _isAnimation = false;

            _currentSelectedCard = -1;

            // CreateObject must run first, because LocateObject and GetRootPosition both use
            // _rootObject.
            CreateObject( resourceManager , commonResource);

            LocateObject();

            // Records the located position as the starting point for the first open or battle
            // animation.
            _startRootPosition = _rootObject.GetRootPosition();

            _startScale = DeckScaleDefault;
        }

        private void CreateObject( UIResourceManager resourceManager , AlstCardCommonUIResourceCache commonResource )
        {
            _rootObject = new LegacyUIAnimationObjectNew( _uiCanvas.canvasTransform , string.Empty );
            _rootObject.SetSize( Width , Height );

            // The own hand anchors to the bottom edge and the opponent's to the top. The y offsets
            // in LocateObject and in the Start methods are therefore measured from opposite edges.
            if( _holder == DeckHolder.MySelf )
            {
                _rootObject.SetAnchor( RectTransformAnchor.Bottom );
            }
            else
            {
                _rootObject.SetAnchor( RectTransformAnchor.Top );
            }

            var root = _rootObject.GetTransform();

            _card = new List<LegacyUIAlstCard>();

            // Card i shows the master data for _deck.cardID[i]. Every card starts in Detail mode,
            // anchored left inside the root.
            for (int i = 0; i < CardNumInOneDeck; i++ )
            {
                var c = new LegacyUIAlstCard(
                            new AlstCardStatusData( _masterData.GetById( _deck.cardID[i] ) ),
                            _uiCanvas ,
                            _uiCreator ,
                            resourceManager ,
                            commonResource
                        );
                c.SetParent( root );
                c.SetShowMode( LegacyUIAlstCard.ShowMode.Detail );
                c.SetAnchor( RectTransformAnchor.Left );

                _card.Add( c );
            }

            // タッチ処理を初期化
            if( _holder == DeckHolder.MySelf )
            {
                // Only the own hand gets input. For the opponent, _gesture and _selectButton stay
                // null; every use checks for null except OnTap, which only this gesture calls.
                _gesture = new AlstCardBattleDeckControlGesture( _uiCreator );
                _gesture.tapCallBack = OnTap;
                _gesture.SetEnableGesture(true);

                var inTexture = UIResource.getResource( UIPreset.GetCommonTexture() );
                _selectButton = new LegacyUIRawImageButton( _uiCreator );
                _selectButton.SetParent( _uiCanvas.canvasTransform );
                _selectButton.SetAnchor( RectTransformAnchor.BottomRight );
                _selectButton.baseImage.SetImage( inTexture );
                _selectButton.baseImage.SetUVPixel( 584 , 400 , 56 , 48 );
                _selectButton.baseImage.SetNinePatchBorder( 24 , 0 , 24 , 0 );
                _selectButton.SetSizeAndColliderSize( 128 , 64 );
                _selectButton.SetText( "決定" );
                _selectButton.SetTextColor( UIGlobal.NORMAL_TEXT_COLOR_WHITE );
                _selectButton.SetTextOutlineEnabled( true );
                _selectButton.SetTextOutlineColor( UIGlobal.NORMAL_TEXT_COLOR_BLACK );
                _selectButton.SetFontSize( 32 );
                // The button stays hidden until OnTap selects a card.
                _selectButton.SetActive( false );

                float yoffset = _uiCanvas.getCoords().getBottomY();
                float xoffset = _uiCanvas.getCoords().getRightX();
                _selectButton.SetPosition( -96f - xoffset , 48f + yoffset );
            }
        }

        /// <summary>
        /// Places the root at the open-hand position, the same points StartHandOpen targets. The
        /// own hand sits 164 above its bottom anchor, the opponent's one Height (256) below its top
        /// anchor.
        /// </summary>
        public void LocateObject()
        {
            if( _holder == DeckHolder.MySelf )
            {
                _rootObject.SetPosition( 0, 164 );
            }
            else
            {
                _rootObject.SetPosition( 0 , -Height );
            }
        }

        /// <summary>
        /// Each member is set to null after release, so a second call does nothing. The cards are
        /// parented under the root, so their list is only cleared here.
        /// </summary>
        public void Destroy()
        {
            if( _rootObject != null )
            {
                _rootObject.Destroy();
                _rootObject = null;
            }

            if( _card != null )
            {
                _card.Clear();
                _card = null;
            }

            if( _gesture != null )
            {
                _gesture.SetEnableGesture(false);
                _gesture.Destroy();
                _gesture = null;
            }

            if( _selectButton != null )
            {
                _selectButton.Destroy();
                _selectButton = null;
            }
        }

        /// <summary>
        /// Call this every frame. Nothing animates until all cards report that they have loaded.
        /// </summary>
        public void Update()
        {
            switch( _loadState )
            {
                case LoadState.Loading:
                StateLoading();
                break;	
                case LoadState.Loaded:
                StateLoaded();
                break;	
            }
        }

        private void StateLoading()
        {
            bool b = false;
            // Every card's Update runs each frame. The state moves to Loaded only on a frame where
            // no card reports loading.
            for( int i = 0 , I = _card.Count ; i < I ; ++i )
            {
                _card[ i ].Update();
                if( _card[ i ].GetIsLoading() )
                {
                    b = true;
                }
            }
            if( !b )
            {
                _loadState = LoadState.Loaded;
            }
        }

        private void StateLoaded()
        {
            // Runs only while a Start method, a removal or a tap has set _isAnimation.
            if( !_isAnimation ) return;

            switch( _state )
            {
                case State.CloseHand:
                CloseHandAnimation();
                break;	
                case State.OpenHand:
                // The battle layout shares the open-hand animation; only the targets set by
                // StartHandBattle differ.
                case State.BattleHand:
                OpenHandAnimation();
                break;	
            }
        }

        /// <summary>
        /// Pulls every card toward the root's origin so they stack. Root scale and position stay as
        /// they are.
        /// </summary>
        private void CloseHandAnimation()
        {
            _animTimeCount += Time.deltaTime;

            // Each frame moves a card by the fraction elapsed/total of the distance still left.
            // The motion therefore eases out and lands exactly on the target once the fraction
            // reaches 1.
            for( int i = 0 ; i < _cardNum ; i++ )
            {
                _card[i].rectTransform.localPosition = 
                    MathHelper.Lerp( _card[i].rectTransform.localPosition ,
                    new Vector3( 0 , 0 , 0 ) , 
                    Mathf.Clamp01( _animTimeCount / _allAnimTime ) 
                    );
            }

            // The flag clears only once elapsed time exceeds the total. By then blend is clamped
            // at 1 and the cards sit on their targets.
            if( _allAnimTime < _animTimeCount )
            {
                _isAnimation = false;
            }
        }

        private void OpenHandAnimation()
        {
            _animTimeCount += Time.deltaTime;

            // Unlike the cards, scale and root position are interpolated from fixed start values,
            // so they move linearly.
            float scale = MathHelper.Lerp( _startScale , _targetScale , Mathf.Clamp01( _animTimeCount / _allAnimTime ) );
            _rootObject.SetScale( scale , scale );

            float blend = Mathf.Clamp01( _animTimeCount / _allAnimTime );
            var pos = MathHelper.Lerp( _startRootPosition , _targetRootPosition , blend );
            _rootObject.SetPosition( pos.x , pos.y );

            // Slot x is 82 + 164*i minus half the root width, which centres the row. With five
            // cards (width 820) the slots run -328, -164, 0, 164, 328; after one removal (width
            // 656) they run -246 to 246. The selected card is raised 64 units.
            for( int i = 0 ; i < _cardNum ; i++ )
            {
                Vector3 target;

                if( i == _currentSelectedCard )
                {
                    target = new Vector3( 82f + i * 164 - _rootObject.GetSize().x * 0.5f , 64 , 0 );
                }
                else
                {
                    target = new Vector3( 82f + i * 164 - _rootObject.GetSize().x * 0.5f , 0 , 0 );
                }

                _card[i].rectTransform.localPosition = MathHelper.Lerp( _card[i].rectTransform.localPosition , 
                    target ,
                    Mathf.Clamp01( _animTimeCount / _allAnimTime )
                    );
            }

            // The start values take on the reached targets. A later removal then replays this
            // animation with the root standing still and only the cards re-spreading.
            if( _allAnimTime < _animTimeCount )
            {
                _isAnimation = false;
                _startScale = _targetScale;
                _startRootPosition = _targetRootPosition;
            }
        }

        /// <summary>
        /// Disabling also hides the confirm button and clears its pushed state, so a press made
        /// before disabling is not read afterwards. Enabling leaves the button hidden until a card
        /// is selected again.
        /// </summary>
        public void SetEnableControl( bool b )
        {
            if( _gesture != null )
            {
                _gesture.SetEnableGesture(b);
            }
            if( _selectButton != null )
            {
                _selectButton.SetEnableControl(b);

                if(!b)
                {
                    _selectButton.SetActive(b);
                    _selectButton.ClearPushedStatus();
                }
            }
        }

        public bool GetIsLoading()
        {
            return _loadState == LoadState.Loading;
        }

        public bool GetIsAnimation()
        {
            return _isAnimation;
        }

        public int GetHandNum()
        {
            return _cardNum;
        }

        /// <summary>
        /// 選択したカードのIDを返す。
        /// 選択していない場合は-1
        /// </summary>
        public int GetSelectedCardID()
        {
            // -1 covers no selection, a deselecting tap, the reset in StartHandBattle and removal
            // of the selected card.
            if( _currentSelectedCard == -1 )
            {
                return -1;
            }

            // This assumes the selected index is still valid. Removing a card shifts or clears
            // _currentSelectedCard.
            return _card[_currentSelectedCard].GetStatus().cardID;
        }

        /// <summary>
        /// CardIDで指定したカードの手持ちの配列形式でのInexを返す
        /// </summary>
        public int GetCardIndexByCardID( int cardID )
        {
            // Returns the first matching index, or -1 if none matches. On -1 the removal and pop
            // methods do nothing.
            int result = -1;

            for( int i = 0 , I = _card.Count ; i < I ; ++i )
            {
                if( _card[ i ].GetStatus().cardID == cardID )
                {
                    result = i;
                    break;
                }
            }

            return result;
        }

        public void RemoveCardByIndex(int index)
        {
            // Rejects index < 0 or index >= _cardNum, which includes the -1 from a failed lookup.
            if( (_cardNum - 1) < index || index < 0 )
            {
                return;
            }
            
            // The card is destroyed before its entry is removed. The selection then keeps pointing
            // at the same card: removing index 1 while 3 is selected makes it 2, and removing the
            // selected card clears it.
            _card[index].Destroy();
            _card[index] = null;
            _card.RemoveAt(index);
            _cardNum--;
            if( _currentSelectedCard == index ) _currentSelectedCard = -1;
            else if( index < _currentSelectedCard ) _currentSelectedCard--;

            // If cards remain, the root shrinks to 164 per card and a 0.5 s animation re-lays them
            // out for the current state. An empty hand gets no resize and no animation.
            if( 0 < _cardNum )
            {
                _rootObject.SetSize( 164 * _cardNum , Height );

                _isAnimation = true;
                _animTimeCount = 0f;
                _allAnimTime = 0.5f;
            }
        }

        /// <summary>
        /// 引数のidに一致するカードを削除する。
        /// idはユニークである想定。
        /// </summary>
        public void RemoveCardByID( int id)
        {
            int targetIndex = GetCardIndexByCardID( id );
            RemoveCardByIndex( targetIndex );
        }

        /// <summary>
        /// 引数のカードIDに一致したアルストカードを配列から削除して返す
        /// </summary>
        public LegacyUIAlstCard PopAlstCardByCardID( int cardID )
        {
            int index = GetCardIndexByCardID( cardID );
            if( index == -1 )
            {
                return null;
            }

            // Unlike RemoveCardByIndex, this does not destroy the card: the deck stops tracking it
            // and returns it to the caller.
            LegacyUIAlstCard result = _card[ index ];

            // Removes that element, then adjusts selection, size and animation as
            // RemoveCardByIndex does.
            _card.Remove( _card[index] );
            _cardNum--;
            if( _currentSelectedCard == index ) _currentSelectedCard = -1;
            else if( index < _currentSelectedCard ) _currentSelectedCard--;

            if( 0 < _cardNum )
            {
                _rootObject.SetSize( 164 * _cardNum , Height );
                _isAnimation = true;
                _animTimeCount = 0f;
                _allAnimTime = 0.5f;
            }

            return result;
        }

        /// <summary>
        /// 決定ボタンが押されたかどうか
        /// </summary>
        public bool GetSelectButtonPushedFlag()
        {
            // Always false for the opponent's hand, which has no button.
            if( _selectButton == null ) return false;
            return _selectButton.GetPushedFlag();
        }

        /// <summary>
        /// アニメーション状態を畳み込みに変更
        /// </summary>
        public void StartHandClose()
        {
            // Only the card positions collapse; root scale and position stay wherever the previous
            // layout left them.
            if( _state != State.CloseHand )
            {
                _state = State.CloseHand;
                _isAnimation = true;
                _animTimeCount = 0f;
                _allAnimTime = 0.3f;
            }
        }

        /// <summary>
        /// アニメーション状態をオープンに変更
        /// </summary>
        public void StartHandOpen()
        {
            if( _state != State.OpenHand )
            {
                _state = State.OpenHand;
                _isAnimation = true;
                _animTimeCount = 0f;
                _allAnimTime = 0.3f;

                // The animation starts from wherever the root currently is, so switching
                // mid-animation continues from the current point.
                _startRootPosition = _rootObject.GetRootPosition();

                if( _holder == DeckHolder.MySelf )
                {
                    _targetRootPosition = new Vector2( 0 , 164 );
                }
                else
                {
                    _targetRootPosition = new Vector2( 0f , -Height );
                }
                // Scale starts from the root's current x scale (0.4 after the battle layout) and
                // returns to 1.
                _startScale = _rootObject.GetTransform().localScale.x;
                _targetScale = DeckScaleDefault;
            }
        }

        /// <summary>
        /// カードの選択を可能にする
        /// </summary>
        public void StartHandBattle()
        {
            if( _state != State.BattleHand )
            {
                _state = State.BattleHand;
                _isAnimation = true;
                _animTimeCount = 0f;
                _allAnimTime = 0.3f;

                _startRootPosition = _rootObject.GetRootPosition();

                // Places the shrunk root with 32-unit margins, using its half-size scaled by 0.4.
                // Example with an 820x256 root: x = canvasWidth/2 - 164 - 32; y = 51.2 + 32 = 83.2
                // for the own hand, and -256 - 51.2 - 32 = -339.2 for the opponent.
                Vector2 rectSize = _rootObject.GetSize();

                if( _holder == DeckHolder.MySelf )
                {
                    float x = _uiCanvas.getWidth() / 2f - rectSize.x / 2f * DeckScaleBattle - 32f;
                    float y = rectSize.y / 2f * DeckScaleBattle + 32;
                    _targetRootPosition = new Vector2( x , y );
                }
                else
                {
                    float x = _uiCanvas.getWidth() / 2f - rectSize.x / 2f * DeckScaleBattle - 32f;
                    float y = -Height - rectSize.y / 2f * DeckScaleBattle - 32f;
                    _targetRootPosition = new Vector2( x , y );
                }
                _startScale = _rootObject.GetTransform().localScale.x;
                _targetScale = DeckScaleBattle;

                // Entering battle drops any selection, so a raised card lowers back into line
                // during this animation.
                _currentSelectedCard = -1;
            }
        }

        /// <summary>
        /// Hit-tests every card against the tap's screen position using the canvas's world camera.
        /// Tapping an unselected card selects it and shows the confirm button; tapping the selected
        /// card again deselects it and hides the button. Either case plays a sound and restarts a
        /// 0.3 s animation that raises or lowers cards.
        /// </summary>
        private void OnTap( LegacyUIGestureRecognizer sender , LegacyUITapEvent e )
        {
            for( int i = 0 ; i < _cardNum ; i++ )
            {
                var b = RectTransformExtension.RectangleContainsScreenPoint( _card[i].rectTransform , e.position , _uiCanvas.canvas.worldCamera );
                if(b)
                {
                    if( _currentSelectedCard != i )
                    {
                        SoundManager.PlaySE( 1004 );
                        _selectButton.SetActive(true);
                        _currentSelectedCard = i;
                    }
                    else
                    {
                        SoundManager.PlaySE( 1001 );
                        _selectButton.SetActive(false);
                        _currentSelectedCard = -1;
                    }
                    _isAnimation = true;
                    _animTimeCount = 0f;
                    _allAnimTime = 0.3f;
                }
            }
        }
    }
}
