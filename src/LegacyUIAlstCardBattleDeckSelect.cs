/*
 * Shows a centred window for choosing one of up to three decks, with one tab per deck, five card
 * previews of the chosen deck and a confirm button. Update must run every frame: while the
 * previews load it only updates the cards, and once they have loaded it reads tab presses.
 * Choosing a tab recolours the tabs, swaps new card data into the same five preview cards and
 * drops back to loading. Callers poll GetIsSelectButtonPushedFlag, then read GetSelectedDeckData
 * or GetSelectedDeckIndex.
 */
using UnityEngine;

namespace Briletro
{
    public class LegacyUIAlstCardBattleDeckSelect
    {
        private enum State
        {
            Loading,
            Loaded,
        }

        private const int Width = 664;
        private const int Height = 512;

        /// <summary>
        /// Number of tabs built. The deck array passed in can be shorter; tabs beyond its length
        /// only play a sound when pressed.
        /// </summary>
        private const int DeckNumMax = 3;

        /// <summary>
        /// Number of preview slots, so every deck needs at least this many card IDs.
        /// </summary>
        private const int CardShowMax = 5;

        private State _state;

        private UICanvas _uiCanvas;
        private LegacyUICreator _uiCreator;

        private MasterAlstCardData _masterData;

        /// <summary>
        /// The constructor replaces this three-slot array with its argument, so the length is
        /// whatever the caller passed.
        /// </summary>
        private AlstCardDeck[] _deckData = new AlstCardDeck[DeckNumMax];

        /// <summary>
        /// Index into _deckData. It stays below the array's length because StateLoaded ignores
        /// presses on tabs past the end.
        /// </summary>
        private int _currentSelectedDeckIndex;

        private LegacyUIAnimationObjectNew _rootObject;
        private LegacyUIRawImageButton[] _tabButton;
        private LegacyUIRawImage _window;
        private CustomText _windowTitle;
        private LegacyUIRawImage _lineImage;
        private LegacyUIRawImageButton _selectButton;
        private LegacyUIRawImage[] _cardHolder;

        private LegacyUIAlstCard[] _card;

        public LegacyUIAlstCardBattleDeckSelect( UICanvas uiCanvas,
            LegacyUICreator uiCreator,
            FieldMessageResource message,
            UIResourceManager inResourceManager,
            AlstCardCommonUIResourceCache commonResource,
            MasterAlstCardData masterData,
            AlstCardDeck[] deckData)
        {
            _uiCanvas = uiCanvas;
            _uiCreator = uiCreator;
            _masterData = masterData;
            _deckData = deckData;

            _currentSelectedDeckIndex = 0;

            CreateObject(inResourceManager, commonResource);

            // Highlights tab 0 and loads deck 0's data into the previews CreateObject already
            // built. This needs a non-empty deck array.
            SetSelectedTabButton(0);
        }

        private void CreateObject(UIResourceManager inResourceManager, AlstCardCommonUIResourceCache commonResource)
        {
            _rootObject = new LegacyUIAnimationObjectNew(_uiCanvas.canvasTransform, string.Empty );
            _rootObject.SetAnchor( RectTransformAnchor.Center );
            _rootObject.SetSize(664, 512);

            var root = _rootObject.GetTransform();

            var inTexture = UIResource.getResource(UIPreset.GetCommonTexture());

            _tabButton = new LegacyUIRawImageButton[DeckNumMax];
            for (int i = 0; i < DeckNumMax; i++)
            {
                _tabButton[i] = new LegacyUIRawImageButton(_uiCreator);
                _tabButton[i].SetParent( root );
                _tabButton[i].SetAnchor(RectTransformAnchor.Top);
                _tabButton[i].baseImage.SetImage( inTexture );
                _tabButton[i].baseImage.SetUVPixel( 616, 224, 56, 64 );
                _tabButton[i].baseImage.SetNinePatchBorder( 16 , 20 , 16 , 0 );
                _tabButton[i].SetSize(178, 64);
                _tabButton[i].SetColliderSize(178, 64);
                // The tabs sit at x -178, 0 and 178 from the top anchor and are each 178 wide, so
                // they meet edge to edge.
                _tabButton[i].SetPosition(-178 + 178 * i, 12);
                // The label ends with the zero-based tab index.
                _tabButton[i].SetText("デッキ" + i);
                _tabButton[i].SetTextColor( UIGlobal.NORMAL_TEXT_COLOR_WHITE );
            }

            _window = new LegacyUIRawImage( LegacyUIRawImage.ImageType.NinePatchClipRect , _uiCreator );
            _window.SetParent( root );
            _window.SetAnchor(RectTransformAnchor.Center);
            _window.SetImage( inTexture );
            _window.SetUVPixel(512, 400, 72, 96);
            _window.SetNinePatchBorder( 32 , 48 , 32 , 48 );
            _window.SetSize(664, 512);

            _windowTitle = _uiCreator.CreateClipRectText();
            _windowTitle.rectTransform.SetAnchor( RectTransformAnchor.Top );
            _windowTitle.alignment = TextAnchor.MiddleCenter;
            _windowTitle.transform.SetParent( root , false );
            _windowTitle.SetFontSize(22);
            _windowTitle.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
            _windowTitle.text = "デッキ選択";
            _windowTitle.rectTransform.sizeDelta = new Vector2(110, 22);
            _windowTitle.SetPosition(0, -26);

            _lineImage = new LegacyUIRawImage( LegacyUIRawImage.ImageType.NinePatchClipRect , _uiCreator );
            _lineImage.SetParent( root );
            _lineImage.SetAnchor( RectTransformAnchor.Bottom );
            _lineImage.SetImage( inTexture );
            _lineImage.SetUVPixel( 560, 496, 24, 8);
            _lineImage.SetNinePatchBorder( 8 , 0 , 8 , 0 );
            _lineImage.SetSize(604, 8);
            _lineImage.SetPosition(0, 84);

            _selectButton = new LegacyUIRawImageButton( _uiCreator );
            _selectButton.SetParent( root );
            _selectButton.SetAnchor( RectTransformAnchor.Bottom );
            _selectButton.baseImage.SetImage( inTexture );
            _selectButton.baseImage.SetUVPixel( 584 , 400 , 56 , 48 );
            _selectButton.baseImage.SetNinePatchBorder( 24 , 0 , 24 , 0 );
            _selectButton.SetSize(128, 64);
            _selectButton.SetColliderSize(128, 64);
            _selectButton.SetPosition(0, 50);
            _selectButton.SetText("決定");
            _selectButton.SetTextColor( UIGlobal.NORMAL_TEXT_COLOR_WHITE );
            _selectButton.SetTextOutlineEnabled( true );
            _selectButton.SetTextOutlineColor( UIGlobal.NORMAL_TEXT_COLOR_BLACK );
            _selectButton.SetFontSize( 32 );

            _cardHolder = new LegacyUIRawImage[CardShowMax];
            _card = new LegacyUIAlstCard[CardShowMax];
            // Holders sit at x -256, -128, 0, 128 and 256. Each card is parented to its holder's
            // RectTransform, so moving a holder moves its card.
            for( int i = 0 ; i < CardShowMax ; i++ )
            {
                _cardHolder[i] = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, _uiCreator);
                _cardHolder[i].SetParent( root );
                _cardHolder[i].SetAnchor( RectTransformAnchor.Center );
                _cardHolder[i].SetImage( inTexture );
                _cardHolder[i].SetUVPixel( 512, 512, 88, 88 );
                _cardHolder[i].SetNinePatchBorder( 40 , 40 , 40 , 40 );
                _cardHolder[i].SetSize(140, 240);
                _cardHolder[i].SetPosition(-256 + 128 * i, 0);

                var holderRect = _cardHolder[i].GetRectTransform();

                // Built from the deck at _currentSelectedDeckIndex, which is 0 at this point.
                _card[i] = new LegacyUIAlstCard(
                    new AlstCardStatusData( _masterData.GetById( _deckData[_currentSelectedDeckIndex].cardID[i] )),
                    _uiCanvas,
                    _uiCreator,
                    inResourceManager,
                    commonResource
                );
                _card[i].SetParent( holderRect );
                _card[i].SetShowMode(LegacyUIAlstCard.ShowMode.Simple);
            }

            // Starts in Loading so that Update waits for the previews before accepting tab
            // presses.
            SetState( State.Loading );
        }

        public void Update()
        {
            switch( _state )
            {
                case State.Loading:
                StateLoading();
                break;	
                case State.Loaded:
                StateLoaded();
                break;	
            }

        }

        /// <summary>
        /// Only the root is destroyed. The tabs, window, title, line, button, holders and cards
        /// were all parented under it.
        /// </summary>
        public void Destroy()
        {
            if( _rootObject != null)
            {
                _rootObject.Destroy();
                _rootObject = null;
            }
        }

        private void SetState(State state)
        {
            _state = state;
        }

        private void StateLoading()
        {
            bool b = false;
            // Each preview's Update runs every frame until none reports loading.
            for( int i = 0 ; i < CardShowMax ; ++i )
            {
                _card[ i ].Update();
                if( _card[ i ].GetIsLoading() )
                {
                    b = true;
                }
            }
            if( !b )
            {
                SetState( State.Loaded );
            }
        }

        /// <summary>
        /// Pressing the tab that is already selected does nothing. A tab with no matching deck
        /// plays one sound and keeps the selection; any other tab plays a different sound and
        /// switches to its deck.
        /// </summary>
        private void StateLoaded()
        {
            for( int i = 0 ; i < DeckNumMax ; ++i )
            {
                if( _tabButton[i].GetPushedFlag() && _currentSelectedDeckIndex != i)
                {
                    if( _deckData.Length <= i)
                    {
                        SoundManager.PlaySE( 1001 );
                        continue;
                    }

                    SoundManager.PlaySE( 1004 );
                    _currentSelectedDeckIndex = i;
                    SetSelectedTabButton( _currentSelectedDeckIndex );
                }
            }
        }

        /// <summary>
        /// Not gated by the load state, so it can report a press while the previews are still
        /// loading.
        /// </summary>
        public bool GetIsSelectButtonPushedFlag()
        {
            return _selectButton.GetPushedFlag();
        }

        /// <summary>
        /// Changes the root only when its own active flag differs from the requested value.
        /// </summary>
        public void SetActive(bool b)
        {
            if( _rootObject.gameObject.activeSelf != b )
            {
                _rootObject.SetActive(b);
            }
        }

        public AlstCardDeck GetSelectedDeckData()
        {
            return _deckData[_currentSelectedDeckIndex];
        }

        public int GetSelectedDeckIndex()
        {
            return _currentSelectedDeckIndex;
        }

        /// <summary>
        /// The tab highlight follows the argument, but the card data is read through
        /// _currentSelectedDeckIndex, so that field must already equal selectedIndex. An
        /// out-of-range index returns before anything changes.
        /// </summary>
        private void SetSelectedTabButton(int selectedIndex)
        {
            if(_deckData.Length <= selectedIndex)
            {
                return;
            }

            for( int i = 0 ; i < DeckNumMax ; i++ )
            {
                if( i == selectedIndex )
                {
                    // The selected tab uses one image region tinted white; the other tabs use
                    // another region tinted black.
                    _tabButton[i].baseImage.SetUVPixel( 672, 224 , 56 , 64 );
                    _tabButton[i].baseImage.SetColor( UIGlobal.IMAGE_COLOR_WHITE );
                }
                else
                {
                    _tabButton[i].baseImage.SetUVPixel( 616, 224 , 56 , 64 );
                    _tabButton[i].baseImage.SetColor( UIGlobal.IMAGE_COLOR_BLACK );
                }
            }

            for( int i = 0 ; i < CardShowMax ; i++ )
            {
                _card[i].SetNewCardData(
                    new AlstCardStatusData( _masterData.GetById( _deckData[_currentSelectedDeckIndex].cardID[i] ) )
                    );
            }

            // Back to Loading, so that Update finishes loading the new card data before reading
            // further tab presses.
            SetState(State.Loading);
        }
    }
}
