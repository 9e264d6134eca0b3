/*
 * Shows a movie on a UI image. Create makes a suspended image, a Load call makes or reinitialises
 * the player and opens a file, Play starts it and sizes the image, and Update, called each frame,
 * copies the player's texture into the image and resumes the image after a short wait once frames
 * arrive. LocateObjects centres the image and sizes it from the movie's and screen's aspect ratios
 * by the scaling mode. Stop and Destroy release the player; only Destroy also destroys the image.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;

namespace Briletro
{
    public class LegacyUIMovieRawImage
    {
        private MoviePlayer _moviePlayer;
        private UIWrapImage _movieImage;
        private int _movieWidth;
        private int _movieHeight;
        /// <summary>
        /// Optional size requests; zero means Play leaves that dimension as the player reports it.
        /// </summary>
        private int _movieWidthProperty;
        private int _movieHeightProperty;
        /// <summary>
        /// Seconds left before the suspended image is resumed; counts down only in frames where the
        /// player already has a texture.
        /// </summary>
        private float _textureApplyWait;
        /// <summary>
        /// Crop by default; a new mode takes effect at the next LocateObjects.
        /// </summary>
        private LegacyUIMovieScalingMode _scalingMode = LegacyUIMovieScalingMode.Crop;

        public LegacyUIMovieRawImage()
        {
        }

        //  UIを作成
        public void Create(UICanvas canvas)
        {
            _movieImage = new UIWrapImage(canvas);
            UIGlobal.uiManager.instantiateAndAdd(_movieImage);
            _movieImage.setSuspendImmediately();
        }

        //  UIを削除
        public void Destroy()
        {
            if (_movieImage != null)
            {
                _movieImage.setDestroyImmediately();
                _movieImage = null;
            }

            if (_moviePlayer != null)
            {
                _moviePlayer.Destroy();
                _moviePlayer = null;
            }
        }

        //	キャッシュフォルダまたはStreamingAssets内の動画ファイルを読み込む
        public void LoadFileOrStreamingAsset(string filename)
        {
            // Plain concatenation, with no separator added between the cache path and the
            // filename.
            string path = AssetManager.GetCachePath() + filename;

            if (File.Exists(path) == true)
            {
                CreateMoviePlayer();
                _moviePlayer.LoadFile(path);
            }
            else
            {
                LoadStreamingAsset(filename);
            }
        }

        //  StreamingAssets内の動画ファイルを読み込む
        public void LoadStreamingAsset(string filename)
        {
            CreateMoviePlayer();
            _moviePlayer.LoadStreamingAsset(filename);
        }

        //  動画を再生
        public void Play()
        {
            // Requested sizes are applied before InitFrameBuffer, which runs next.
            if (_movieWidthProperty != 0)
                _moviePlayer.SetVideoWidth(_movieWidthProperty);

            if (_movieHeightProperty != 0)
                _moviePlayer.SetVideoHeight(_movieHeightProperty);

            _moviePlayer.InitFrameBuffer();
            _moviePlayer.Play();
            
            int width = _moviePlayer.GetVideoWidth();
            int height = _moviePlayer.GetVideoHeight();

            // The UV covers the whole frame in pixels, and the recorded size lets LocateObjects
            // scale the image.
            _movieImage.setUVPixel(0, 0, width, height);

            _movieWidth = width;
            _movieHeight = height;

            //  テクスチャの適用待ち時間
            _textureApplyWait = 0.12f;

            LocateObjects();
        }

        //  動画を一時停止
        public void Pause(bool pauseStatus)
        {
            // Pausing acts only from Playing and resuming only from Paused, so repeated calls or
            // calls in other states change nothing; with no player nothing happens.
            if (_moviePlayer != null)
            {
                if (pauseStatus == true)
                {
                    if (_moviePlayer.GetState() == MoviePlayerState.Playing)
                        _moviePlayer.Pause();
                }
                else if (_moviePlayer.GetState() == MoviePlayerState.Paused)
                {
                    _moviePlayer.Resume();
                }
            }
        }

        //  動画を停止
        public void Stop()
        {
            if (_moviePlayer != null)
            {
                _moviePlayer.Destroy();
                _moviePlayer = null;
            }

            // The image is suspended, not destroyed, so a later Load and Play can use it again.
            _movieImage.setSuspendImmediately();
        }

        //	更新処理
        public void Update()
        {
            MoviePlayerState state = _moviePlayer.GetState();

            switch (state)
            {
		        // While preparing, the player is only updated and the image is not given a
		        // texture.
		        case MoviePlayerState.Preparing:
                    _moviePlayer.Update();
                    break;

		        default:
                    _moviePlayer.Update();

                    //	テクスチャの設定待ち
                    Texture texture = _moviePlayer.GetTexture();
                    // The image is resumed once about 0.12 s of unscaled time has passed with a
                    // texture present; e.g. at 60 fps, seven frames leave about 0.003 s and the
                    // eighth crosses zero.
                    if (_textureApplyWait > 0 && texture != null)
                    {
                        _textureApplyWait -= Time.unscaledDeltaTime;
                        if (_textureApplyWait <= 0)
                            _movieImage.resume();
                    }

                    // Assigned every frame outside Preparing, even while the texture is still
                    // null.
                    _movieImage.setImage(texture);
                    break;
	        }
        }

        //	状態の取得
        public MoviePlayerState GetState()
        {
            return _moviePlayer.GetState();
        }

        //	オブジェクトの配置
        public void LocateObjects()
        {
            _movieImage.setPosition(UIGlobal.uiScreen.getCenterX(), UIGlobal.uiScreen.getCenterY());

            // Scaling needs a player and a size recorded by Play. Ratios are height over width,
            // and screens more than 1.9 times taller than wide get the full screen size in every
            // mode.
            if (_moviePlayer != null && _movieWidth > 0 && _movieHeight > 0)
            {
                int screenWidth = UIGlobal.uiScreen.getWidth();
                int screenHeight = UIGlobal.uiScreen.getHeight();

                //	画面縦横比
                float deviceRatio = screenHeight / (float)screenWidth;

                //	動画の縦横比
                float movieRatio = _movieHeight / (float)_movieWidth;

                //	縦横比で全画面表示されるように拡大する
                float setScreenWidth, setScreenHeight;

                //	縦長のディスプレイの時はScalingModeは適用しない
                if (deviceRatio > 1.9)
                {
                    setScreenWidth = screenWidth;
                    setScreenHeight = screenHeight;
                    _movieImage.setSize((int)setScreenWidth, (int)setScreenHeight);
                }
                //	ScalingMode.Cropの場合
                else if (_scalingMode == LegacyUIMovieScalingMode.Crop)
                {
                    // Crop fills the screen and overflows on one axis; e.g. a 1080x1920 screen
                    // (1.78) and a 1920x1080 movie (0.5625) take the else branch, giving height
                    // 1920 and width about 3413.
                    if (movieRatio > deviceRatio)
                    {
                        setScreenWidth = screenWidth;
                        setScreenHeight = setScreenWidth * movieRatio;
                    }
                    else
                    {
                        setScreenHeight = screenHeight;
                        setScreenWidth = setScreenHeight / movieRatio;
                    }
                    _movieImage.setSize((int)setScreenWidth, (int)setScreenHeight);
                }
                //	ScalingMode.LetterBoxの場合
                else if (_scalingMode == LegacyUIMovieScalingMode.LetterBox)
                {
                    // LetterBox fits inside the screen; e.g. a 1920x1080 screen (0.5625) and a
                    // 1000x1000 movie (1.0) give width 1920 times 0.5625, that is 1080, and height
                    // 1080.
                    if (movieRatio > deviceRatio)
                    {
                        float rate = deviceRatio / movieRatio;
                        _movieImage.setSize((int)(screenWidth * rate), screenHeight);
                    }
                    else
                    {
                        float rate = movieRatio / deviceRatio;
                        _movieImage.setSize(screenWidth, (int)(screenHeight * rate));
                    }
                }
            }
        }

        //	前面画像のアルファ値を変化（0でレンダリングをオフ）
        public void SetAlphaColor(float alpha)
        {
            _movieImage.setAlphaColor(alpha);
        }

        //	アスペクトモードの設定
        public void SetScalingMode(LegacyUIMovieScalingMode mode)
        {
            _scalingMode = mode;
        }

        //	MovieSizeのプロパティから解像度を指定
        public void SetMovieSizeProperty(int width, int height)
        {
            _movieWidthProperty = width;
            _movieHeightProperty = height;
        }

        /// <summary>
        /// An existing player is destroyed and re-initialised as the same instance; sizes reset to
        /// zero so LocateObjects skips scaling until Play records the new size.
        /// </summary>
        private void CreateMoviePlayer()
        {
            if (_moviePlayer != null)
                _moviePlayer.Destroy();
            else
                _moviePlayer = new MoviePlayer();

            _moviePlayer.Init();

            _movieWidth = 0;
            _movieHeight = 0;
        }
    }
}
