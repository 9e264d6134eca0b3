/*
 * Shows a two-layer "connecting" indicator, cut from one shared texture, that fades in, spins and
 * fades out. Create builds both images hidden and registers with GameMain for post-updates;
 * Destroy unregisters and frees them. Show and Hide only set the state and reset the timer, and
 * PostUpdate moves the state machine: InWait fades in, Update only rotates, OutWait fades out and
 * then deactivates everything into None. Create must be called before Show, Hide or IsActive,
 * which dereference the images.
 */
using System;
using UnityEngine;

namespace Briletro
{
	// Now connectingアイコン(通信中アイコン)
	public class LegacyUIConnectingIcon : IPostUpdateable
	{
		private enum AnimStateId
		{
			/// <summary>
			/// In None, UpdateAnimation does nothing.
			/// </summary>
			None,
			InWait,
			Update,
			OutWait,
		}
		
		private AnimStateId _animState;   //現在のアニメーション状態
		private float _currentTime;   // アニメーション経過時間
		private float _currentAlpha;  // 現在の不透明度
		
		private	const float	FadeDuration = 0.2f;	// フェードにかかる時間
		
		private	LegacyUIRawImage	_bgImage;		//外側
		private	LegacyUIRawImage	_connectingImage;	//内側
		
		// 作成
		public void Create(Transform parent, LegacyUICreator uiCreator)
		{
			//今回使うリソースを取得
			UnityEngine.Object	obj = UIResource.getResource(UIResource.NUM.LOGO_BISHAMON);

			//外側作成
			_bgImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Normal, uiCreator);
			_bgImage.SetParent(parent);
			_bgImage.SetAnchor(RectTransformAnchor.MIDDLE_CENTER);
			_bgImage.SetImage(obj);
			// Pixel rectangle within the shared texture; the inner image uses the adjacent
			// 112-pixel region to the right.
			_bgImage.SetUVPixel(800, 464, 112, 112);
			_bgImage.SetSize(112, 112);
			_bgImage.SetPosition(96, 200);
			_bgImage.SetActive(false);

			//内側作成
			_connectingImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Normal, uiCreator);
			_connectingImage.SetParent(parent);
			_connectingImage.SetAnchor(RectTransformAnchor.MIDDLE_CENTER);
			_connectingImage.SetImage(obj);
			_connectingImage.SetUVPixel(912, 464, 112, 112);
			_connectingImage.SetSize(112, 112);
			_connectingImage.SetPosition(96, 200);
			_connectingImage.SetActive(false);

			//更新処理を追加
			GameMain.Instance.AddPostUpdatable(this);
		}
                             
		// 破棄
		public void Destroy()
		{
			//内部イメージがあれば破棄する。
			if(_bgImage != null) {
				_bgImage.Destroy();
				_bgImage = null;
			}
			if(_connectingImage != null){
				_connectingImage.Destroy();
				_connectingImage = null;
			}

			//更新処理を取り除く
			GameMain.Instance.RemovePostUpdatable(this);

		}

		// 表示開始
		public void Show()
		{
			SetActive(true);						//できたイメージを表示

			// The current alpha is kept, not reset, so calling Show during a fade-out resumes from
			// the opacity reached so far; the first Show starts from 0.
			SetAlpha(_currentAlpha);

			_currentTime = 0.0f;
			_animState = AnimStateId.InWait;			//フェードイン状態
		}
		
		// 表示を停止
		public void Hide()
		{
			// The images stay active until the fade-out finishes in UpdateAnimation.
			_currentTime = 0.0f;
			_animState = AnimStateId.OutWait;			//フェードアウト状態
		}
		
		//アニメーション更新
		public void PostUpdate()
		{
			UpdateAnimation();
		}
		
		//自作UIの有効状態を返すアクセサ
		public bool IsActive()
		{
			return _bgImage.IsActive() | _connectingImage.IsActive();
			// NOTE:|は「||」ではないので注意
		}
		
		//表示制御をオン・オフにするアクセサ
		private void	SetActive(bool b)
		{
			_bgImage.SetActive(b);
			_connectingImage.SetActive(b);
		}
		
		//不透明度を設定するアクセサ
		private void	SetAlpha(float a)
		{
			_currentAlpha = a;	//不透明度
			_bgImage.SetAlphaColor(a);
			_connectingImage.SetAlphaColor(a);
		}
		
		// 表示中の回転アニメーションを更新する
		private	void	UpdateRotateAnimation()
		{
			float	animationTime = Time.time;
			
			// The outer ring swings ±40 degrees on a sine with a 2-second period (at t = 0.5 s,
			// sin(π/2) × 40 = 40). The inner image turns 0 to 360 degrees every 2 seconds. Both
			// use Time.time, so the phase does not restart on Show.
			float r = Mathf.Sin((animationTime % 2.0f) / 2.0f * 3.141592f * 2.0f) * 40.0f;
			_bgImage.SetRotation(r);

			float r2 = (animationTime % 2.0f) * 180.0f;
			_connectingImage.SetRotation(r2);
		}

		// アニメーションの更新
		private	void	UpdateAnimation()
		{
			switch(_animState)
			{
			case AnimStateId.InWait:
				_currentTime += Time.deltaTime;
				float t = Mathf.Clamp(_currentTime / FadeDuration, 0.0f, 1.0f);		//フェード進捗具合
				// Each frame interpolates from the alpha written the previous frame, with t
				// reaching 1 after 0.2 seconds.
				SetAlpha(MathHelper.Lerp(_currentAlpha, 1.0f, t));					//フェードイン
				UpdateRotateAnimation();						//回転
				// The fade ends on either elapsed time or full opacity.
				if(_currentTime >= FadeDuration || _currentAlpha >=1.0f) {		//フェード終了判定
					_animState = AnimStateId.Update;					//フェード終了状態へ
				}
				break;

			case AnimStateId.Update:
				UpdateRotateAnimation();						//回転のみ
				break;

			case AnimStateId.OutWait:
				_currentTime += Time.deltaTime;
				float s = Mathf.Clamp(_currentTime / FadeDuration, 0.0f, 1.0f);		//フェード進捗具合
				SetAlpha(MathHelper.Lerp(_currentAlpha, 0.0f, s));					//フェードアウト

				UpdateRotateAnimation();						//回転
				// After fading out, the images are deactivated and the state becomes None, so
				// later PostUpdate calls do nothing until the next Show.
				if(_currentTime >= FadeDuration || _currentAlpha <= 0.0f) {			//フェード終了判定
					SetActive(false);					//無効化
					_animState = AnimStateId.None;		//停止している状態へ
				}
				break;
			}
		}
	}

}
