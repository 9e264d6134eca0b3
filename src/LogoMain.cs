/*
 * Shows the logo images one after another at start-up as a state machine driven by Update. Load
 * waits for the logo resources. Show fades each image in, holds it, fades it out and moves to the
 * next. Release frees the image and the resources and sets Null, which IsFinished reports. One
 * RawImage is made on entering Show, and only its texture and alpha change between logos.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Briletro
{
	public class LogoMain : IScene
	{
		//---------------------------------------------
		//	型
		//---------------------------------------------

		//	--------------------
		//	ステート
		//	--------------------
		private	enum	StateId
		{
			/// <summary>
			/// Null is both the state before Start and the finished state, so IsFinished is already
			/// true on a fresh instance.
			/// </summary>
			Null = 0,
			Load,
			Show,
			Release,
		}

		// ロゴ 1 枚ごとのフェードイン・表示・フェードアウトの時間(秒)
		private const float FadeTime = 0.5f;
		private const float ShowTime = 1.5f;


		//---------------------------------------------
		//	メンバ
		//---------------------------------------------

		// ステート
		private StateId _state;

		// 参照
		private LegacyUICanvasAutorotation	_canvasOrientation;
		private SaveData				_saveData;
		private LegacyUICreator			_uiCreator;

		private RawImage				_image;
		private int						_logoIndex;
		private float					_time;


		// コンストラクタ
		public LogoMain()
		{
		}

		// 開始
		public void Start( LegacyUICanvasAutorotation canvasOrientation, SaveData saveData, LegacyUICreator uiCreator )
		{
			_canvasOrientation	= canvasOrientation;
			_saveData			= saveData;
			_uiCreator			= uiCreator;
			SetState( StateId.Load );
		}

		// 解放
		public void Destroy()
		{
			// StateRelease also calls this; nulling the field makes a second call do nothing.
			if( _image != null ){
				Object.Destroy( _image.gameObject );
				_image = null;
			}
		}

		// 更新
		public void Update()
		{
			switch( _state ){
			case StateId.Load:
				StateLoad();
				break;
			case StateId.Show:
				StateShow();
				break;
			case StateId.Release:
				StateRelease();
				break;
			}
		}

		// 終了しているかどうかを返す
		public bool IsFinished()
		{
			return ( _state == StateId.Null );
		}

		//ステートセット
		private void SetState( StateId state )
		{
			_state				= state;

			// Only Load and Show do work on entry.
			switch( _state ){
			case StateId.Load:
				UIResource.logoInit( _saveData );
				break;
			case StateId.Show:
				_logoIndex = 0;
				_time = 0.0f;
				CreateImage();
				break;
			}
		}

		// ロゴ画像の読み込み待ち
		private void StateLoad()
		{
			if( UIResource.logoCheckLoadingFinished() ){
				SetState( StateId.Show );
			}
		}

		// ロゴを 1 枚ずつフェードイン・表示・フェードアウトする
		private void StateShow()
		{
			_time += Time.deltaTime;
			// Each logo takes 0.5 + 1.5 + 0.5 = 2.5 seconds.
			float total = FadeTime + ShowTime + FadeTime;
			if( _time >= total ){
				_time = 0.0f;
				// Time beyond the total is dropped because the timer restarts at 0.
				_logoIndex++;
				// After the last logo the state moves to Release and returns before the image's
				// alpha is set.
				if( _logoIndex >= (int)UIResource.NUM.LOGO_IMAGE_MAX ){
					SetState( StateId.Release );
					return;
				}
				SetTexture();
			}

			float alpha;
			if( _time < FadeTime ){
				// For example, 0.25 s gives alpha 0.5, and 2.25 s in the fade-out gives (2.5 -
				// 2.25) / 0.5 = 0.5.
				alpha = _time / FadeTime;
			}
			else if( _time < FadeTime + ShowTime ){
				alpha = 1.0f;
			}
			else{
				alpha = ( total - _time ) / FadeTime;
			}
			_image.color = new Color( 1.0f, 1.0f, 1.0f, alpha );
		}

		private void StateRelease()
		{
			Destroy();
			UIResource.release();
			SetState( StateId.Null );
		}

		// 画面中央にロゴの画像を置く
		private void CreateImage()
		{
			_image = _uiCreator.CreateRawImage();
			_image.gameObject.name = "Logo";
			_image.rectTransform.SetParent( UICanvasManager.getInstance().getCanvas( 0 ).canvasTransform, false );
			_image.rectTransform.anchoredPosition = Vector2.zero;
			// The image starts fully transparent so that the first logo fades in from nothing.
			_image.color = new Color( 1.0f, 1.0f, 1.0f, 0.0f );
			SetTexture();
		}

		private void SetTexture()
		{
			// Logo i is resource LOGO_IMAGE_START + i, so the logo ids must be consecutive; a
			// missing texture leaves the image with no texture and its previous size.
			var texture = UIResource.getResource( (UIResource.NUM)( (int)UIResource.NUM.LOGO_IMAGE_START + _logoIndex ) ) as Texture;
			_image.texture = texture;
			if( texture != null ){
				_image.rectTransform.sizeDelta = new Vector2( texture.width, texture.height );
			}
		}
	}
}
