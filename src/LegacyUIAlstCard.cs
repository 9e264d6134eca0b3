/*
 * Builds and drives one card widget on a UI canvas: a back image, the card art, a frame picked by
 * rarity, a rarity display, and a nested status panel showing an elemental icon with four element
 * numbers. The art, its alpha texture and the frame are requested from the resource manager. The
 * card stays hidden in the Loading state until the owner's repeated Update calls find all three
 * ready; the textures are then attached and the card is shown. The status panel keeps a reference
 * to an AlstCardStatusData object and writes adjusted stats back into it, so GetStatus reflects
 * those changes.
 */
using UnityEngine;

namespace Briletro
{
	public class LegacyUIAlstCard
	{
		/// <summary>
		/// Load lifecycle: Loading polls the resources, Loaded is passed through only inside
		/// SetState while textures are attached, and LoadedUpdate is the settled state.
		/// </summary>
		private enum State
		{
			None,
			Loading,
			Loaded,
			LoadedUpdate,
		}
		
		/// <summary>
		/// Simple shrinks the card to 0.7 and hides the status numbers and plate; Detail shows the
		/// card at full scale with the numbers and plate.
		/// </summary>
		public enum ShowMode
		{
			Simple,
			Detail,
		}
		
		/// <summary>
		/// Status panel placed near the card's bottom edge: an elemental icon in the middle with
		/// fire, water, earth and wind numbers anchored top, left, bottom and right, all cut from
		/// the one common texture.
		/// </summary>
		public class LegacyUIAlstCardStatus
		{
			private const float StatusWidth = 72.0f;
			private const float StatusHeight = 72.0f;
			
			/// <summary>
			/// Shared with the caller, not copied, since AlstCardStatusData is a class; stat
			/// changes made here are seen by every holder of the same object.
			/// </summary>
			private AlstCardStatusData _status = null;
			private LegacyUIAnimationObjectNew _rootObject = null;
			private LegacyUIRawImage _base = null;
			private LegacyUIRawImage _elementalImage = null;
			private NumberRawImage _fire = null;
			private NumberRawImage _water = null;
			private NumberRawImage _earth = null;
			private NumberRawImage _wind = null;

			/// <summary>
			/// Every image and number draws from the same common texture, so the UV rectangles
			/// below are pixel regions of that texture.
			/// </summary>
			public LegacyUIAlstCardStatus(AlstCardStatusData status, RectTransform parent, LegacyUICreator uiCreator, AlstCardCommonUIResourceCache commonResource)
			{
				_status = status;

				Object commonImageObject = commonResource.GetAlstCardCommonResource();
				
				// Panel root is 160x160, anchored to the parent's bottom edge and raised 50 units.
				_rootObject = new LegacyUIAnimationObjectNew(parent, string.Empty);
				_rootObject.SetAnchor(RectTransformAnchor.Bottom);
				_rootObject.SetSize(160.0f, 160.0f);
				_rootObject.SetPosition(0.0f, 50.0f);
				
				RectTransform rectTransform = _rootObject.GetTransform();

				_base = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Normal, uiCreator);
				_base.SetParent(rectTransform);
				_base.SetAnchor(RectTransformAnchor.Center);
				_base.SetImage(commonImageObject);
				// Backing plate is the 248x244 pixel region starting at (0,136), drawn at its
				// pixel size.
				_base.SetUVPixel(0, 136, 248, 244);
				_base.SetSize(248.0f, 244.0f);
				_base.SetPosition(0.0f, 0.0f);
				
				
				_elementalImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Normal, uiCreator);
				_elementalImage.SetParent(rectTransform);
				_elementalImage.SetAnchor(RectTransformAnchor.Center);
				_elementalImage.SetImage(commonImageObject);
				// Icons sit in a row of 72-pixel cells at y=64; an elemental type that casts to 1
				// selects u=0, 2 selects u=72, 3 selects u=144.
				_elementalImage.SetUVPixel(-72 + (72 * (int)_status.elementalType), 64, 72, 72);
				_elementalImage.SetSize(72.0f, 72.0f);
				_elementalImage.SetPosition(0.0f, 0.0f);
				
				// Each number uses the 48x64 digit cell at the UV origin; its digit count comes
				// from GetDigit and is set ahead of the value, and that same count picks the x
				// offset below.
				_fire = uiCreator.CreateNumberClipRectRawImage();
				_fire.rectTransform.SetParent(rectTransform, false);
				_fire.rectTransform.SetAnchor(RectTransformAnchor.Top);
				_fire.texture = commonImageObject as Texture;
				UIResource.setGraphicAlphaSplitMaterial(_fire.texture, true, _fire);
				_fire.SetBaseUV(new Vector2(0, 0));
				_fire.SetBaseSize(new Vector2(48, 64));
				_fire.SetAnchor(NumberRawImageAnchor.Center);
				_fire.rectTransform.localScale = new Vector3(1.0f, 1.0f, 0.0f);
				_fire.rectTransform.sizeDelta = new Vector2(48, 64);
				_fire.SetDigit(GetDigit(_status.fire));
				_fire.SetValue(_status.fire);
				// Two-digit values are moved 12 units left; one-digit values keep the default
				// position.
				if(_fire.GetDigit() == 2)
				{
					_fire.rectTransform.anchoredPosition = new Vector2(-12, 0);
				}
				
				// Same setup as fire, anchored to the panel's left edge; earth and wind below use
				// the bottom and right edges.
				_water = uiCreator.CreateNumberClipRectRawImage();
				_water.rectTransform.SetParent(rectTransform, false);
				_water.rectTransform.SetAnchor(RectTransformAnchor.Left);
				_water.texture = commonImageObject as Texture;
				UIResource.setGraphicAlphaSplitMaterial(_water.texture, true, _water);
				_water.SetBaseUV(new Vector2(0, 0));
				_water.SetBaseSize(new Vector2(48, 64));
				_water.SetAnchor(NumberRawImageAnchor.Center);
				_water.rectTransform.localScale = new Vector3(1.0f, 1.0f, 0.0f);
				_water.rectTransform.sizeDelta = new Vector2(48, 64);
				_water.SetDigit(GetDigit(_status.water));
				_water.SetValue(_status.water);
				if(_water.GetDigit() == 2)
				{
					_water.rectTransform.anchoredPosition = new Vector2(-12, 0);
				}
				
				_earth = uiCreator.CreateNumberClipRectRawImage();
				_earth.rectTransform.SetParent(rectTransform, false);
				_earth.rectTransform.SetAnchor(RectTransformAnchor.Bottom);
				_earth.texture = commonImageObject as Texture;
				UIResource.setGraphicAlphaSplitMaterial(_earth.texture, true, _earth);
				_earth.SetBaseUV(new Vector2(0, 0));
				_earth.SetBaseSize(new Vector2(48, 64));
				_earth.SetAnchor(NumberRawImageAnchor.Center);
				_earth.rectTransform.localScale = new Vector3(1.0f, 1.0f, 0.0f);
				_earth.rectTransform.sizeDelta = new Vector2(48, 64);
				_earth.SetDigit(GetDigit(_status.earth));
				_earth.SetValue(_status.earth);
				if(_earth.GetDigit() == 2)
				{
					_earth.rectTransform.anchoredPosition = new Vector2(-12, 0);
				}
				
				_wind = uiCreator.CreateNumberClipRectRawImage();
				_wind.rectTransform.SetParent(rectTransform, false);
				_wind.rectTransform.SetAnchor(RectTransformAnchor.Right);
				_wind.texture = commonImageObject as Texture;
				UIResource.setGraphicAlphaSplitMaterial(_wind.texture, true, _wind);
				_wind.SetBaseUV(new Vector2(0, 0));
				_wind.SetBaseSize(new Vector2(48, 64));
				_wind.SetAnchor(NumberRawImageAnchor.Center);
				_wind.rectTransform.localScale = new Vector3(1.0f, 1.0f, 0.0f);
				_wind.rectTransform.sizeDelta = new Vector2(48, 64);
				_wind.SetDigit(GetDigit(_status.wind));
				_wind.SetValue(_status.wind);
				if(_wind.GetDigit() == 2)
				{
					_wind.rectTransform.anchoredPosition = new Vector2(-12, 0);
				}
			}
			
			/// <summary>
			/// The root is nulled after destroying it, so a second call does nothing.
			/// </summary>
			public void Destroy()
			{
				if (_rootObject != null)
				{
					_rootObject.Destroy();
					_rootObject = null;
				}
			}
			
			/// <summary>
			/// The scale is applied on every call, but the show/hide toggles are skipped when the
			/// backing plate already has the wanted state, so _base stands in for all four numbers;
			/// the elemental icon stays visible in both modes.
			/// </summary>
			public void SetShowMode(LegacyUIAlstCard.ShowMode mode)
			{
				switch (mode)
				{
				case LegacyUIAlstCard.ShowMode.Simple:
					
					// The panel keeps full scale here while the outer SetShowMode scales the whole
					// card to 0.7.
					_rootObject.SetScale(1.0f, 1.0f);
					
					if (_base.IsActive() == false)
					{
						return;
					}
					
					_base.SetActive(false);
					
					_fire.SetActive(false);
					_water.SetActive(false);
					_earth.SetActive(false);
					_wind.SetActive(false);

					break;
				case LegacyUIAlstCard.ShowMode.Detail:
					
					// Half scale inside a full-scale card, so the 248x244 plate renders at about
					// 124x122.
					_rootObject.SetScale(0.5f, 0.5f);
					
					if (_base.IsActive() == true)
					{
						return;
					}
					
					_base.SetActive(true);
					
					_fire.SetActive(true);
					_water.SetActive(true);
					_earth.SetActive(true);
					_wind.SetActive(true);

					break;
				}
			}
			
			/// <summary>
			/// Applies the adjustment only when the opponent's element equals what
			/// GetWeakElementalType returns for this card's element; any other opponent element
			/// leaves the panel untouched. Each matching call adjusts the already adjusted value
			/// again.
			/// </summary>
			public void ApplyOpponentCardElementalType(AlstCardElementalType elementalType)
			{
				AlstCardElementalType targetType = AlstCardBattleUtility.GetWeakElementalType(_status.elementalType);
				if (targetType != elementalType)
				{
					return;
				}
				
				SetDebuffParam();
			}
			
			/// <summary>
			/// Only the stat matching the card's own element changes: it is recomputed with
			/// MathHelper.Ceil(value, 2), written back into the shared status object, redrawn and
			/// tinted IMAGE_COLOR_BLUE. An element outside the four cases changes nothing.
			/// </summary>
			private void SetDebuffParam()
			{
				switch (_status.elementalType)
				{
				case AlstCardElementalType.Fire:
					_status.fire = MathHelper.Ceil(_status.fire, 2);
					_fire.SetDigit(GetDigit(_status.fire));
					_fire.SetValue(_status.fire);
					
					_fire.color = UIGlobal.IMAGE_COLOR_BLUE;
					
					// The else branch resets the x offset in case the new value has one digit
					// where the old one had two.
					if(_fire.GetDigit() == 2)
					{
						_fire.rectTransform.anchoredPosition = new Vector2(-12, 0);
					}
					else
					{
						_fire.rectTransform.anchoredPosition = new Vector2(0, 0);
					}
					
					break;
				case AlstCardElementalType.Water:
					_status.water = MathHelper.Ceil(_status.water, 2);
					_water.SetDigit(GetDigit(_status.water));
					_water.SetValue(_status.water);
					
					_water.color = UIGlobal.IMAGE_COLOR_BLUE;
					
					if(_water.GetDigit() == 2)
					{
						_water.rectTransform.anchoredPosition = new Vector2(-12, 0);
					}
					else
					{
						_water.rectTransform.anchoredPosition = new Vector2(0, 0);
					}
					
					break;
				case AlstCardElementalType.Earth:
					_status.earth = MathHelper.Ceil(_status.earth, 2);
					_earth.SetDigit(GetDigit(_status.earth));
					_earth.SetValue(_status.earth);
					
					_earth.color = UIGlobal.IMAGE_COLOR_BLUE;
					
					if(_earth.GetDigit() == 2)
					{
						_earth.rectTransform.anchoredPosition = new Vector2(-12, 0);
					}
					else
					{
						_earth.rectTransform.anchoredPosition = new Vector2(0, 0);
					}
					
					break;
				case AlstCardElementalType.Wind:
					_status.wind = MathHelper.Ceil(_status.wind, 2);
					_wind.SetDigit(GetDigit(_status.wind));
					_wind.SetValue(_status.wind);
					
					_wind.color = UIGlobal.IMAGE_COLOR_BLUE;
					
					if(_wind.GetDigit() == 2)
					{
						_wind.rectTransform.anchoredPosition = new Vector2(-12, 0);
					}
					else
					{
						_wind.rectTransform.anchoredPosition = new Vector2(0, 0);
					}
					
					break;
				}
			}
			
			/// <summary>
			/// Tints the icon and the four numbers but not the backing plate; a later adjustment
			/// from SetDebuffParam still overwrites the matching number's color with blue.
			/// </summary>
			public void SetColor(Color color)
			{
				_elementalImage.SetColor(color);

				_fire.color = color;
				_water.color = color;
				_earth.color = color;
				_wind.color = color;
			}
			
			/// <summary>
			/// Reuses the existing images for another card: reselects the icon cell, and for each
			/// number sets the digit count, value and offset, resetting the offset to 0 for
			/// one-digit values so an earlier two-digit shift does not linger. Colors are left as
			/// they were.
			/// </summary>
			public void SetNewStatusData(AlstCardStatusData status)
			{
				_status = status;

				_elementalImage.SetUVPixel(-72 + (72 * (int)_status.elementalType), 64, 72, 72);

				_fire.SetDigit(GetDigit(_status.fire));
				_fire.SetValue(_status.fire);
				if(_fire.GetDigit() == 2)
				{
					_fire.rectTransform.anchoredPosition = new Vector2(-12, 0);
				}
				else
				{
					_fire.rectTransform.anchoredPosition = new Vector2(0, 0);
				}
				
				_water.SetDigit(GetDigit(_status.water));
				_water.SetValue(_status.water);
				if(_water.GetDigit() == 2)
				{
					_water.rectTransform.anchoredPosition = new Vector2(-12, 0);
				}
				else
				{
					_water.rectTransform.anchoredPosition = new Vector2(0, 0);
				}
				
				_earth.SetDigit(GetDigit(_status.earth));
				_earth.SetValue(_status.earth);
				if(_earth.GetDigit() == 2)
				{
					_earth.rectTransform.anchoredPosition = new Vector2(-12, 0);
				}
				else
				{
					_earth.rectTransform.anchoredPosition = new Vector2(0, 0);
				}
				
				_wind.SetDigit(GetDigit(_status.wind));
				_wind.SetValue(_status.wind);
				if(_wind.GetDigit() == 2)
				{
					_wind.rectTransform.anchoredPosition = new Vector2(-12, 0);
				}
				else
				{
					_wind.rectTransform.anchoredPosition = new Vector2(0, 0);
				}
			}
			
			public AlstCardStatusData GetCardStatusData()
			{
				return _status;
			}
			
			/// <summary>
			/// Returns 1 for values below 10, negatives included, and 2 otherwise: 7 gives 1, 15
			/// gives 2 and 120 also gives 2.
			/// </summary>
			private int GetDigit(int value)
			{
				if (value < Mathf.Pow(10, 1))
				{
					return 1;
				}
				
				return 2;
			}
		}
		
		/// <summary>
		/// Card size in UI units; back, art and frame are each cut from a 368x512 pixel region and
		/// stretched to this size.
		/// </summary>
		public const int Width = 164;
		public const int Height = 256;
		
		private State _state = State.None;
		
		private LegacyUIAnimationObjectNew _rootObject = null;
		private LegacyUIRawImage _backImage = null;
		private LegacyUIRawImage _mainImage = null;
		/// <summary>
		/// Handles for the loads in flight; SetNewCardData replaces them, and StateLoading always
		/// checks the current ones.
		/// </summary>
		IResource _mainImageResource = null;
		IResource _mainImageAlphaResource = null;
		private LegacyUIRarity _rarity = null;
		private LegacyUIRawImage _frame = null;
		IResource _frameResource = null;
		
		private LegacyUIAlstCard.LegacyUIAlstCardStatus _status = null;
		
		/// <summary>
		/// References handed in by the owner; the card uses them and never destroys them.
		/// </summary>
		private AlstCardCommonUIResourceCache _refCommonResourceCache = null;
		private UIResourceManager _refResourceManager;
		private LegacyUICreator _uiCreator;

		public RectTransform rectTransform;

		/// <summary>
		/// Images are parented to the root in back, art, frame, rarity order, and since later
		/// siblings draw over earlier ones in Unity UI, the status panel added last sits on top.
		/// SetState(Loading) hides the root before the panel is built, and the panel, as a child of
		/// the root, is hidden with it.
		/// </summary>
		public LegacyUIAlstCard(AlstCardStatusData status, UICanvas uiCanvas, LegacyUICreator uiCreator, UIResourceManager inResourceManager, AlstCardCommonUIResourceCache commonResource)
		{
			_refCommonResourceCache = commonResource;
			_refResourceManager = inResourceManager;
			_uiCreator = uiCreator;

			_rootObject = new LegacyUIAnimationObjectNew(uiCanvas.canvasTransform, string.Empty);

			_rootObject.SetAnchor(RectTransformAnchor.Center);
			_rootObject.SetSize(LegacyUIAlstCard.Width, LegacyUIAlstCard.Height);
			rectTransform = _rootObject.GetTransform();

			Object backResourceObject = _refCommonResourceCache.GetAlstCardBackResource();
			_backImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Normal, _uiCreator);
			_backImage.SetParent(rectTransform);
			_backImage.SetAnchor(RectTransformAnchor.Center);
			_backImage.SetImage(backResourceObject);
			_backImage.SetUVPixel(0, 0, 368, 512);
			_backImage.SetSize(LegacyUIAlstCard.Width, LegacyUIAlstCard.Height);
			_backImage.SetPosition(0.0f, 0.0f);

			_mainImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Normal, _uiCreator);
			_mainImage.SetParent(rectTransform);
			_mainImage.SetAnchor(RectTransformAnchor.Center);
			_mainImage.SetPosition(0.0f, 0.0f);



			_frame = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Normal, _uiCreator);
			_frame.SetParent(rectTransform);
			_frame.SetAnchor(RectTransformAnchor.Center);
			_frame.SetPosition(0.0f, 0.0f);

			_rarity = new LegacyUIRarity();
			_rarity.CreateObjects(rectTransform, _uiCreator);
			_rarity.SetAwaken(ItemAwakenType.None);
			_rarity.SetRareRank(status.rareRank);
			_rarity.SetAnchor(RectTransformAnchor.TopLeft);
			_rarity.SetPosition(20.0f, -20.0f);
			
			// The art and its alpha texture share a name, the alpha one with an "a" suffix:
			// imageID 12 requests "106_card_12" and "106_card_12a". The frame is chosen by
			// rareRank.
			_mainImageResource = _refResourceManager.startLoading("106_card_" + status.imageID.ToString());
			_mainImageAlphaResource = _refResourceManager.startLoading("106_card_" + status.imageID.ToString() + "a");

			_frameResource = _refResourceManager.startLoading("106_alst_card_frame_" + status.rareRank.ToString());
			
			SetState(State.Loading);
			
			_status = new LegacyUIAlstCardStatus(status, rectTransform, _uiCreator, commonResource);
		}
		
		/// <summary>
		/// Needs to be called repeatedly by the owner; without it the card never leaves Loading and
		/// stays hidden. None and Loaded are never polled here.
		/// </summary>
		public void Update()
		{
			switch (_state)
			{
			case State.Loading:
				
				StateLoading();
				
				break;
			case State.LoadedUpdate:
				
				StateLoadedUpdate();
				
				break;
			}
		}
		
		/// <summary>
		/// Destroys the root first, then the art, rarity and status panel; each reference is nulled
		/// so a second call does nothing.
		/// </summary>
		public void Destroy()
		{
			if (_rootObject != null)
			{
				_rootObject.Destroy();
				_rootObject = null;
			}

			if(_mainImage != null)
			{
				_mainImage.Destroy();
				_mainImage = null;
			}
			
			if(_rarity != null)
			{
				_rarity.Destroy();
				_rarity = null;
			}
			
			if(_status != null)
			{
				_status.Destroy();
				_status = null;
			}
		}
		
		/// <summary>
		/// Runs the entry action of the new state; entering Loaded moves straight on to
		/// LoadedUpdate through LoadEnd, so Update never sees Loaded.
		/// </summary>
		private void SetState(State state)
		{
			_state = state;
			
			switch (_state)
			{
			case State.Loading:
				
				StartLoad();
				
				break;
			case State.Loaded:
				
				LoadEnd();
				
				break;
			case State.LoadedUpdate:
				
				break;
			}
		}
		
		private void StartLoad()
		{
			_rootObject.SetActive(false);
		}
		
		/// <summary>
		/// Pairs each color texture with its alpha texture through UIResource.addAlphaSplitMaterial
		/// before assigning it. The frame's alpha comes from the common cache, shared by all
		/// rarities, while the art's alpha was loaded per image.
		/// </summary>
		private void LoadEnd()
		{
			_rootObject.SetActive(true);
			Texture mainImageResource = _mainImageResource.GetResource() as Texture;
			Texture mainImageAlphaResource = _mainImageAlphaResource.GetResource() as Texture;
			UIResource.addAlphaSplitMaterial(mainImageResource, mainImageAlphaResource, _uiCreator);
			Texture frameResource = _frameResource.GetResource() as Texture;
			Texture frameAlphaResource = _refCommonResourceCache.GetAlstCardFrameAlphaResource() as Texture;
			UIResource.addAlphaSplitMaterial(frameResource, frameAlphaResource, _uiCreator);
			_mainImage.SetImage(mainImageResource);
			_mainImage.SetUVPixel(0, 0, 368, 512);
			_mainImage.SetSize(Width, Height);
			_frame.SetImage(frameResource);
			_frame.SetUVPixel(0, 0, 368, 512);
			_frame.SetSize(Width, Height);
			SetState(State.LoadedUpdate);
		}

		/// <summary>
		/// Returns early until all three loads report ready, then leaves Loading.
		/// </summary>
		private void StateLoading()
		{
			if(_mainImageResource.IsReady() == false)
			{
				return;
			}
			if(_mainImageAlphaResource.IsReady() == false)
			{
				return;
			}
			if(_frameResource.IsReady() == false)
			{
				return;
			}

			SetState(State.Loaded);
		}

		private void StateLoadedUpdate()
		{
		}

		/// <summary>
		/// True from construction or a SetNewCardData call until all three resources are ready.
		/// </summary>
		public bool GetIsLoading()
		{
			return _state == State.Loading;
		}
		
		/// <summary>
		/// Returns the panel's current data, including any stat that SetDebuffParam has rewritten.
		/// </summary>
		public AlstCardStatusData GetStatus()
		{
			return _status.GetCardStatusData();
		}

		public void SetParent(RectTransform parent)
		{
			_rootObject.SetParent(parent);
		}
		
		public void SetAnchor(RectTransformAnchor anchor)
		{
			_rootObject.SetAnchor(anchor);
		}
		
		public void SetScale(float x, float y)
		{
			_rootObject.SetScale(x, y);
		}

		/// <summary>
		/// Combined with the panel's own 1.0 and 0.5 scales, the elemental icon ends up at 0.7 and
		/// 0.5 of its 72-pixel size, about 50 and 36 units.
		/// </summary>
		public void SetShowMode(LegacyUIAlstCard.ShowMode mode)
		{
			_status.SetShowMode(mode);
			
			switch (mode)
			{
			case LegacyUIAlstCard.ShowMode.Simple:
				
				SetScale(0.7f, 0.7f);
				
				break;
			case LegacyUIAlstCard.ShowMode.Detail:
				
				SetScale(1.0f, 1.0f);
				
				break;
			}
		}
		
		/// <summary>
		/// False restores white rather than any earlier tint, so it also clears the blue applied by
		/// SetDebuffParam.
		/// </summary>
		public void SetGrayOut(bool b)
		{
			if (b == true)
			{
				_backImage.SetColor(UIGlobal.GRAYOUT_COLOR);
				_mainImage.SetColor(UIGlobal.GRAYOUT_COLOR);
				_rarity.SetColor(UIGlobal.GRAYOUT_COLOR);
				_status.SetColor(UIGlobal.GRAYOUT_COLOR);
			}
			else
			{
				_backImage.SetColor(UIGlobal.IMAGE_COLOR_WHITE);
				_mainImage.SetColor(UIGlobal.IMAGE_COLOR_WHITE);
				_rarity.SetColor(UIGlobal.IMAGE_COLOR_WHITE);
				_status.SetColor(UIGlobal.IMAGE_COLOR_WHITE);
			}
		}
		
		/// <summary>
		/// A card with the same cardID is ignored, so no reload happens. Otherwise new loads start
		/// and the card is hidden until Update finds them ready, while the rarity and status
		/// numbers switch over at once.
		/// </summary>
		public void SetNewCardData(AlstCardStatusData data)
		{
			if(data.cardID == _status.GetCardStatusData().cardID)
			{
				return;
			}

			_mainImageResource = _refResourceManager.startLoading("106_card_" + data.imageID.ToString());
			_mainImageAlphaResource = _refResourceManager.startLoading("106_card_" + data.imageID.ToString() + "a");

			_frameResource = _refResourceManager.startLoading("106_alst_card_frame_" + data.rareRank.ToString());

			SetState(State.Loading);
			
			_rarity.SetRareRank(data.rareRank);
			_status.SetNewStatusData(data);
		}

		/// <summary>
		/// Forwards to the status panel, which changes a stat only when the opponent's element
		/// matches.
		/// </summary>
		public void ApplyOpponentCardElementalType(AlstCardElementalType elementalType)
		{
			_status.ApplyOpponentCardElementalType(elementalType);
		}
	}
}
