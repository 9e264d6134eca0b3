/*
 * Keeps a single focused object and a single saved slot for push and pop. Focus changes notify the
 * old and new objects through ILegacyUIFocusChangeListener when they implement it. The save slot
 * holds only one object, so a second PushFocus before PopFocus overwrites the first saved focus.
 * Destroy clears both slots without notifying anyone.
 */
using UnityEngine;
using System;

namespace Briletro
{
    /// <summary>
    /// <para>
    /// 画面上でフォーカスを合わせた一つのコンポーネントのみにカーソル移動、パッド入力を渡すマネージャクラスです。
    /// 画面上でフォーカスが合うコンポーネントが複数存在した場合に、それを管理するのに使います。
    /// </para>
    /// </summary>
    public static class LegacyUIFocusManager
    {
        private static UnityEngine.Object  _stackElement;
        private static UnityEngine.Object  _element = null;
        
        public static void Destroy()
        {
            _element = null;
            _stackElement = null;
        }

        /// <summary>
        /// The old element is told about its lost focus before the new one is told about its gain.
        /// Moving to null simply clears focus.
        /// </summary>
        public static void MoveFocus(UnityEngine.Object element)
        {
            if(_element != element)
            {
                LostFocus(_element);
                _element = element;
                var listener = element as ILegacyUIFocusChangeListener;
                if(listener != null)
                {
                    listener.OnFocusChange(element, true);
                }
            }
        }

        /// <summary>
        /// Does nothing unless element is the current focus.
        /// </summary>
        public static void LostFocus(UnityEngine.Object element)
        {
            if(_element == element)
            {
                _element = null;
                var listener = element as ILegacyUIFocusChangeListener;
                if(listener != null)
                {
                    listener.OnFocusChange(element, false);
                }
            }
        }

        public static void PushFocus(UnityEngine.Object element)
        {
            _stackElement = _element;
            MoveFocus(element);
        }

        /// <summary>
        /// Restores the saved element, which may be null; in that case the current focus gets a
        /// lost-focus notice and nothing is focused.
        /// </summary>
        public static void PopFocus()
        {
            MoveFocus(_stackElement);
            _stackElement = null;
        }
        
        public static UnityEngine.Object GetFocus()
        {
            return _element;
        }
    }
}
