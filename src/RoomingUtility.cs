/*
 * Static helpers and small types shared by the rooming editor. Room ids pack a floor number into
 * the upper 16 bits and a room number into the lower 16. The grade and BGM helpers convert between
 * list positions and master records, some by direct index and some by binary search on the record
 * key.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Briletro {
    public class RoomingUtility {

        /// <summary>
        /// Vector2 is a value type, so the caller's vector is unchanged and the clamped copy is
        /// returned: (1.5, -0.2) becomes (1, 0).
        /// </summary>
        public static Vector2 Clamp01(Vector2 value) {
            value.x = Mathf.Clamp01(value.x);
            value.y = Mathf.Clamp01(value.y);
            return value;
        }

        public delegate bool DetailContitionClbk(RoomingEditData item);

        public delegate bool ItemConditionClbk(LegacyUIRoomingViewItem item);

        // ----------------------------------------------
        // cellのインデイクス表記

        public static string ToAlphabet(int value) {
            // Wraps every 26 values: 0 gives A, 25 gives Z, and 26 gives A again.
            return ((char)('A' + (value % ('Z' - 'A' + 1)))).ToString();
        }

        // ----------------------------------------------

        public class FookHandler {
            public delegate bool OnPointerUpCallBack(object sender, object param);

            public int FookId;
            public string Title;
            public OnPointerUpCallBack Clbk;
            public bool Block;
            public FookHandler(int fookId, string title, OnPointerUpCallBack clbk) {
                FookId = fookId;
                Title = title;
                Clbk = clbk;
                Block = false;
            }
        }

        // ----------------------------------------------

        public class Stack<T> : List<T> { // stackとスタックと
            public Stack(int capacity) : base(capacity) { }
            public void Push(T item) {
                Insert(0, item);
            }
            public T Peek() {
                return this[0];
            }
            public T Pop() {
                T top = this[0];
                RemoveAt(0);
                return top;
            }
        }

        // ----------------------------------------------

        public struct PhaseValue<T> where T : struct {
            private T _phase;

            public T Value {
                get { return _phase; }
            }

            public void Shift(T next) {
                _phase = next;
            }

            public void Shift(bool condi, T next) {
                if (condi) {
                    Shift(next);
                }
            }

            /// <summary>
            /// Picks nextT when condi is true and nextF otherwise, so unlike the two-argument form
            /// it always shifts.
            /// </summary>
            public void Shift(bool condi, T nextT, T nextF) {
                Shift(condi ? nextT : nextF);
            }
        }

        // ----------------------------------------------

        public struct RectInt {
            private int _x;
            private int _y;
            private int _w;
            private int _h;
            public RectInt(int x, int y, int w, int h) {
                _x = x;
                _y = y;
                _w = w;
                _h = h;
            }
            public int x { get { return _x; } }
            public int y { get { return _y; } }
            public int width { get { return _w; } }
            public int height { get { return _h; } }

            /// <summary>
            /// Passes the stored position and size to the image unchanged.
            /// </summary>
            public void SetToUVPixel(LegacyUIRawImage target) {
                target.SetUVPixel(_x, _y, _w, _h);
            }
        }

        // ----------------------------------------------
        // 入れ換え

        public static void Swap<T>(ref T a, ref T b) {
            T swap = a;
            a = b;
            b = swap;
        }

        public static void Swap<T>(T a, T b) where T : struct {
            T swap = a;
            a = b;
            b = swap;
        }

        // ----------------------------------------------
        // room id

        public static void RoomIdToAdr(int roomId, out int floorNo, out int roomNo) {
            // The inverse of RoomAdrToId while the room number fits in 16 bits: id 131075 gives
            // floor 131075 >> 16 = 2 and room 131075 & 0xFFFF = 3.
            floorNo = roomId >> 16;
            roomNo  = roomId & 0xFFFF;
        }

        public static int RoomAdrToId(int floorNo, int roomNo) {
            // Floor 2, room 3 gives 2 * 65536 + 3 = 131075.
            return (floorNo << 16) + roomNo;
        }

        // ----------------------------------------------

        public static LegacyUIHVScrollView instantiateHVScrollView(LegacyUICreator uiCreator, GameObject parent) {
            GameObject scrollView = new GameObject("HVScrollView");
            scrollView.layer = 5;
            scrollView.AddComponent<RectMask2D>();
            scrollView.AddComponent<ScrollRect>();
            scrollView.AddComponent<BoxCollider2D>();
            scrollView.AddComponent<LegacyUIHVScrollView>();

            // The content object gets a RectTransform and becomes the ScrollRect's content. The
            // finished view is then attached under parent without keeping its world position, so
            // it takes the parent's local layout.
            GameObject scrollContent = new GameObject("Content");
            scrollContent.AddComponent<RectTransform>();
            scrollContent.transform.SetParent(scrollView.transform);

            ScrollRect scroll = scrollView.GetComponent<ScrollRect>();
            scroll.content = scrollContent.GetComponent<RectTransform>();

            scrollView.transform.SetParent(parent.transform, false);

            LegacyUIHVScrollView result = scrollView.GetComponent<LegacyUIHVScrollView>();

            return result;
        }

        // ----------------------------------------------

        public static HousingRoomGrade GradeNoToId(int gradeNo, MasterDatas masterDatas) {
            // Indexes the grade table directly by gradeNo, whereas GradeNoToChoiceData
            // binary-searches it using gradeNo as the key; an index past the end throws.
            HousingNpcuiChoiceData[] gradeTable = masterDatas.masterHousingNpcuiGradeData.records;
            return (HousingRoomGrade)(gradeTable[gradeNo].Grade); 
        }

        public static HousingNpcuiChoiceData GradeNoToChoiceData(int gradeNo, MasterDatas masterDatas) {
            HousingNpcuiChoiceData[] gradeTable = masterDatas.masterHousingNpcuiGradeData.records;
            HousingNpcuiChoiceData data = MasterHelper.BinarySearch(gradeNo, gradeTable);
            return data;
        }

        public static int BgmNoToId(int bgmNo, MasterDatas masterDatas) {
            HousingNpcuiChoiceData[] bgmTable = masterDatas.masterHousingNpcuiBgmData.records;
            // Indexes the BGM table directly by bgmNo, whereas BgmIdToChoiceData searches it by
            // BGM id.
            return bgmTable[bgmNo].BgmId;
        }

        public static HousingNpcuiChoiceData BgmIdToChoiceData(int bgmId, MasterDatas masterDatas) {
            HousingNpcuiChoiceData[] bgmTable = masterDatas.masterHousingNpcuiBgmData.records;
            HousingNpcuiChoiceData data = MasterHelper.BinarySearch(bgmId, bgmTable);
            return data;
        }
    }
}
