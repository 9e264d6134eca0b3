/*
 * A 560×560 card detail window that slides in from the right, with a tiled centre, a nine-patch
 * frame and a detail-mode card scaled by 1.8. The owner calls Update every frame. In Loading the
 * card is updated until GetIsLoading returns false, and in Loaded it keeps being updated. Opening
 * with data, or setting data with a different card ID, gives the card the new data and returns to
 * Loading. Destroy deletes the resource manager's contents and the animation object.
 */
namespace Briletro
{
	using UnityEngine;
	using UnityEngine.EventSystems;
	using UnityEngine.UI;

	public class LegacyUIAlstCardInformation : IUIAnimationLoop
	{
		/// <summary>
		/// None lasts only until the constructor ends, which switches to Loading.
		/// </summary>
		private enum State
		{
			None = 0,
			Loading,
			Loaded,
		}

		public const int Width = 560;
		public const int Height = 560;

		private UICanvas _uiCanvas = null;
		private LegacyUIAnimationObjectNew _animObject = null;
		private LegacyUIRawImage _windowImage = null;
		private LegacyUIRawImage _windowCenterImage = null;

		/// <summary>
		/// This manager is handed to the card, and its contents are deleted in Destroy.
		/// </summary>
		private UIResourceManager _uiResourceManager = new UIResourceManager( ( int )UIResourceManager.ID.AlstCardInfo );

		// カード関連
		private AlstCardCommonUIResourceCache _resourceCache = null;
		private State _state = State.None;
		private LegacyUIAlstCard _card = null;
		private AlstCardStatusData _status = null;

		// コンストラクタ。
		public LegacyUIAlstCardInformation( UICanvas uiCanvas, LegacyUICreator uiCreator,
			AlstCardStatusData status, AlstCardCommonUIResourceCache resourceCache )
		{
			_uiCanvas = uiCanvas;
			_status = status;

			_resourceCache = resourceCache;

			_state = State.None;

			// アニメーションオブジェクト
			_animObject = new LegacyUIAnimationObjectNew( _uiCanvas.canvasTransform, "UIAlstCardInformation" );
			_animObject.SetAnimationType( LegacyUIAnimationObjectNew.AnimationType.SlideInFromRight );
			_animObject.SetAnchor( RectTransformAnchor.CenterRight );
			_animObject.SetActive( false );
			// This object is registered as the loop callback; UpdateLoopAnimation does nothing.
			_animObject.SetLoopObject( this );
			_animObject.SetSize( Width, Height );

			RectTransform rect = _animObject.GetTransform();

			// 共通リソース取得
			UnityEngine.Object commonRes = UIResource.getResource( UIPreset.GetCommonTexture() );

			_windowCenterImage = new LegacyUIRawImage( LegacyUIRawImage.ImageType.Tile, uiCreator );
			_windowCenterImage.SetParent( rect );
			_windowCenterImage.SetImage( commonRes );
			_windowCenterImage.SetUVPixel( 624, 152, 64, 64 );
			// A 512 centre inside the 560 frame leaves 24 units on each side, inside the 40-unit
			// nine-patch border.
			_windowCenterImage.SetSize( 512f, 512f );

			_windowImage = new LegacyUIRawImage( LegacyUIRawImage.ImageType.NinePatch, uiCreator );
			_windowImage.SetParent( rect );
			_windowImage.SetImage( commonRes );
			_windowImage.SetUVPixel( 512, 512, 88, 88 );
			_windowImage.SetNinePatchBorder(40, 40, 40, 40);
			_windowImage.SetSize( Width, Height );

			// カード
			_card = new LegacyUIAlstCard( _status, _uiCanvas, uiCreator, _uiResourceManager, _resourceCache );
			_card.SetParent( rect );
			_card.SetAnchor( RectTransformAnchor.Center );
			_card.SetShowMode( LegacyUIAlstCard.ShowMode.Detail );
			_card.SetScale( 1.8f, 1.8f );

			// 配置
			LocateObject();

			// 状態移行
			SetState( State.Loading );
		}

		// UIの更新処理。毎フレーム呼んであげてください。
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

		public void Destroy()
		{
			_uiResourceManager.deleteAll();

			// アニメーションオブジェクトを削除

			if( _animObject != null )
			{
				_animObject.Destroy();
				_animObject = null;
			}
		}

		// ==================================

		// 状態を設定
		private void SetState( State state )
		{
			_state = state;
		}

		// カードのデータがセットされるのを待つ
		private void StateLoading()
		{
			_card.Update();

			// カードのデータがセットされていたら更新状態へ移行
			if( _card.GetIsLoading() == false )
			{
				SetState( State.Loaded );
			}
		}

		// カードのデータがセットされてから
		private void StateLoaded()
		{
			_card.Update();
		}

		// オブジェクトを有効にする
		public void SetActive( bool b )
		{
			// SetActive is called only when the state would actually change.
			if( _animObject.IsActive() != b )
			{
				_animObject.SetActive( b );
			}
		}

		// カードの状態を設定
		public void SetAlstCardStatusData( AlstCardStatusData status )
		{
			// 同じだったら新しくセットしない
			if( _status.cardID == status.cardID )
			{	return;	}

			_status = status;
			_card.SetNewCardData( _status );
			SetState( State.Loading );
		}


		// 配置をずらす
		public void LocateObject()
		{
			// Both coordinates are negated canvas edges. In portrait, y = -top - 280 - 80 for the
			// 560 height; in landscape, y = -top + 280 + 80 - canvas height. x is -right - 280 in
			// both cases.
			float centerX = -_uiCanvas.getCoords().getRightX();
			float centerY = -_uiCanvas.getCoords().getTopY();

			if( Hardware.IsLandscape() == true )
			{
				float disp = _uiCanvas.getCoords().getHeight();
				_animObject.SetPosition( centerX - _animObject.GetSize().x * 0.5f,
					centerY + _animObject.GetSize().y * 0.5f + 80f - disp );
			}
			else
			{
				_animObject.SetPosition( centerX - _animObject.GetSize().x * 0.5f,
					centerY - _animObject.GetSize().y * 0.5f - 80f );
			}
		}

		public bool GetIsOpen()
		{
			return _animObject.IsOpen();
		}

		public bool GetIsAnimation()
		{
			return _animObject.IsAnimation();
		}

		public void StartOpenAnimation()
		{
			_animObject.StartOpenAnimation();
		}

		/// <summary>
		/// Unlike SetAlstCardStatusData, this overload replaces the data even when the card ID is
		/// the same.
		/// </summary>
		public void StartOpenAnimation( AlstCardStatusData status )
		{
			_status = status;
			_card.SetNewCardData( _status );
			SetState( State.Loading );

			_animObject.StartOpenAnimation();
		}

		public void StartCloseAnimation()
		{
			_animObject.StartCloseAnimation();
		}


		public void UpdateLoopAnimation( float time )
		{
		}
	}
}
