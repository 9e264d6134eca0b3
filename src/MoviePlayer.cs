/*
 * Drives a Java movie-to-texture player: Init creates the Java object, a file is loaded,
 * InitFrameBuffer creates a Unity texture of the video's size and gives its native handle to Java,
 * and each Update asks Java to refresh that texture. Destroy releases the Java object and the
 * texture; every other call needs Init first, since the Java object is null until then.
 */
using UnityEngine;

namespace Briletro
{
    public class MoviePlayer
    {
        private const string JavaClassName = "com.garnorex.unity.UnityMovieTexture";
        private AndroidJavaObject _movieTexture;
        private Texture2D _texture;

        public MoviePlayer()
        {
        }

        public void Init()
        {
            _movieTexture = new AndroidJavaObject(JavaClassName);
            _movieTexture.Call("init");
        }

        public void LoadFile(string filename)
        {
            _movieTexture.Call("load", filename);
        }

        public void LoadStreamingAsset(string filename)
        {
            // Streaming assets take the same path as plain files; the name is passed unchanged.
            LoadFile(filename);
        }

        public void Destroy()
        {
            if (_movieTexture != null) {
                _movieTexture.Call("destroy");
                _movieTexture.Dispose();
                _movieTexture = null;
            }
            if (_texture != null) {
                GameObject.DestroyImmediate(_texture);
                _texture = null;
            }
        }

        public void Update()
        {
            _movieTexture.Call("updateTexture");
        }

        public void Play()
        {
            _movieTexture.Call("start");
        }

        public void Stop()
        {
            _movieTexture.Call("stop");
        }

        public void Pause()
        {
            _movieTexture.Call("pause");
        }

        /// <summary>
        /// Resume reuses the Java start call, exactly as Play does.
        /// </summary>
        public void Resume()
        {
            _movieTexture.Call("start");
        }

        public float GetDuration()
        {
            // Java reports milliseconds as an int; dividing by 1000f gives seconds, so 2500
            // becomes 2.5.
            return _movieTexture.Call<int>("getDuration") / 1000f;
        }

        public bool IsPlaying()
        {
            return _movieTexture.Call<bool>("isPlaying");
        }

        public void SetLoop(bool b)
        {
            _movieTexture.Call("setLooping", b);
        }

        public void SetVideoWidth(int width)
        {
            _movieTexture.Call("setVideoWidth", width);
        }

        public int  GetVideoWidth()
        {
            return _movieTexture.Call<int>("getVideoWidth");
        }

        public void SetVideoHeight(int height)
        {
            _movieTexture.Call("setVideoHeight", height);
        }

        public int GetVideoHeight()
        {
            return _movieTexture.Call<int>("getVideoHeight");
        }

        public MoviePlayerState GetState()
        {
            return (MoviePlayerState)_movieTexture.Call<int>("getState");
        }

        public Texture GetTexture()
        {
            return _texture;
        }

        public void InitFrameBuffer()
        {
            // The texture is created once, sized from the video at the first call; later calls
            // keep it and only resend its handle.
            if (_texture == null) {
                _texture = new Texture2D(GetVideoWidth(), GetVideoHeight(), TextureFormat.RGB565, false);
                _texture.filterMode = FilterMode.Bilinear;
                _texture.wrapMode = TextureWrapMode.Clamp;
            }
            // The native texture pointer is narrowed to 32 bits and passed to Java as the Unity
            // texture id.
            _movieTexture.Call("setUnityTextureId", _texture.GetNativeTexturePtr().ToInt32());
        }
    }
}
