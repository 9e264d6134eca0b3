/*
 * Saves a PNG of the screen and publishes it to the device gallery, with status kept in static
 * fields. Save resets the flags, stores the file name and starts a coroutine that waits for the
 * end of the frame, writes the capture to the media directory, moves the file into DCIM/Camera on
 * external storage and asks the media scanner to index it. Callers poll IsFinished and then
 * IsError; the permission helpers check and request external-storage write access beforehand.
 */
using System;
using System.IO;
using System.Collections;
using UnityEngine;

namespace Briletro
{
    public static class Screenshot
    {
        /// <summary>
        /// True when no save is running; Save clears it and the capture sets it again on every exit
        /// path.
        /// </summary>
        private static bool _finished = true;
        private static bool _error = false;
        private static string _path = string.Empty;

        public static ScreenshotAuthorizationStatus GetAuthorizationStatus()
        {
            AndroidPermissionStatus status = AndroidPermission.CheckSelfPermission("android.permission.WRITE_EXTERNAL_STORAGE");
            // Any status other than Authorized, not only Denied, is reported as Denied.
            if (status != AndroidPermissionStatus.Authorized) {
                return ScreenshotAuthorizationStatus.Denied;
            }

            return ScreenshotAuthorizationStatus.Authorized;
        }

        public static void RequestAuthorization()
        {
            // A request is made only when the status is exactly Denied.
            if (AndroidPermission.CheckSelfPermission("android.permission.WRITE_EXTERNAL_STORAGE") == AndroidPermissionStatus.Denied) {
                AndroidPermission.RequestPermission("android.permission.WRITE_EXTERNAL_STORAGE");
            }
        }

        public static bool IsRequestAuthorizationFinished()
        {
            return AndroidPermission.IsRequestFinished();
        }

        public static void Save(string path)
        {
            _finished = false;
            _error = false;
            // The same relative name is used for the temporary media file and the gallery file, so
            // a new Save should wait until IsFinished returns true.
            _path = path;
            Hardware.GetEntryPoint().StartCoroutine(Run());
        }

        public static bool IsFinished()
        {
            return _finished;
        }

        public static bool IsError()
        {
            return _error;
        }

        public static string GetPath()
        {
            // For a name such as shot.png this gives the media device path followed directly by
            // shot.png.
            return FileIO.GetDevicePath(FileDevice.Media) + _path;
        }

        public static void Update()
        {
        }

        private static IEnumerator Run()
        {
            // Waiting for the end of the frame lets ReadPixels read the fully rendered frame.
            yield return new WaitForEndOfFrame();
            CaptureScreenshot();
        }

        private static void CaptureScreenshot()
        {
            int width = Screen.width;
            int height = Screen.height;
            Texture2D texture = new Texture2D(width, height, TextureFormat.RGB24, false);
            texture.ReadPixels(new Rect(0.0f, 0.0f, width, height), 0, 0);
            texture.Apply();
            byte[] image = texture.EncodeToPNG();
            // The texture is destroyed right after encoding, since only the PNG bytes are used
            // from here on.
            GameObject.DestroyImmediate(texture);
            FileIO f = new FileIO();
            if (f.Open(GetPath(), FileOpen.Write).GetCode() != ResultCode.Success) {
                _error = true;
                _finished = true;
                return;
            }
            f.Write(image, image.Length);
            if (f.Close().GetCode() != ResultCode.Success) {
                _error = true;
            }
            else {
                SavedPhotosAlbum();
            }
            _finished = true;
        }

        private static void SavedPhotosAlbum()
        {
            using( AndroidJavaClass jc = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" ) )
            using( AndroidJavaObject curActivity = jc.GetStatic<AndroidJavaObject>( "currentActivity" ) ) {
                using( AndroidJavaObject context = curActivity.Call<AndroidJavaObject>( "getApplicationContext" ) )
                using( AndroidJavaClass classMediaScannerConnection = new AndroidJavaClass( "android.media.MediaScannerConnection" ) )
                using( AndroidJavaClass classEnv = new AndroidJavaClass( "android.os.Environment" ) )
                using( AndroidJavaObject directoryExternalStorage = classEnv.CallStatic<AndroidJavaObject>( "getExternalStorageDirectory" ) ) {
                    string path = directoryExternalStorage.Call<string>("toString") + "/DCIM/Camera/";
                    if( !Directory.Exists( path ) ) {
                        FileIO.CreateDirectory( path );
                    }
                    path += _path;
                    if( File.Exists( path ) ) {
                        FileIO.Delete( path );
                    }
                    // If the move fails, the temporary file is deleted and the error flag set, but
                    // the media scan below is still requested.
                    if( FileIO.Move( GetPath(), path ).GetCode() != ResultCode.Success ) {
                        _error = true;
                        FileIO.Delete( GetPath() );
                    }
                    string[] paths = new string[]{ path };
                    string[] mimeTypes = new string[]{ "image/png" };
                    classMediaScannerConnection.CallStatic( "scanFile", context, paths, mimeTypes, null );
                }
            }
        }
    }
}
