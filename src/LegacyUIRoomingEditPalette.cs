/*
 * Builds and drives a tool palette window made of a nine-patch background, a room-property display
 * and two 2×2 icon grids, with only one grid shown at a time. The constructor first creates one
 * ToolDetail per ToolId, indexed by the enum's integer value. It then fills grid A from row 0 of
 * _paletteItems and grid B from row 1, reading each icon's title from that table, and finally
 * shows grid A with no tool focused. Callers switch grids with SwitchToolPalette and then move the
 * highlight with SetFocusTool or ClearFocusTool, both of which act on the grid recorded in
 * _currentPaletteId. The third slot of _palettes stays null, so the per-frame, enable and teardown
 * loops visit only A and B.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Briletro
{
    /// <summary>
    /// ツールパレットのUI
    /// </summary>
    public class LegacyUIRoomingEditPalette : LegacyUIAnimationObject
    {
        // 寸法設定値
        private struct measure
        {
            /// <summary>
            /// Size of the room-property display, passed to its constructor; prop_icon_py places it
            /// 120 units below the palette centre.
            /// </summary>
            public const float prop_icon_width = 460.0f;
            public const float prop_icon_height = 128.0f;
            
            public const float prop_icon_px = 0.0f;
            public const float prop_icon_py = -120.0f;

            /// <summary>
            /// The grid is 2 columns by 2 rows. createToolPalette computes cells with i % 2 and i /
            /// 2 rather than reading this value, so changing it here does not re-flow the icons.
            /// </summary>
            public const int palet_grid_column = 2;
            public const int palet_grid_row = 2;

            public const float palet_icon_margin = 16.0f;
            public const float palet_icon_space = 4.0f;
            
            /// <summary>
            /// Visible area of each grid panel. With 120×120 cells, two columns take 240 of the 360
            /// width and two rows fill the whole 240 height.
            /// </summary>
            public const float palet_grid_width = 360.0f;
            public const float palet_grid_height = 240.0f;

            public const float palet_grid_px = 0.0f;
            public const float palet_grid_py = -70.0f;

            /// <summary>
            /// Cell size given to both grids. It is also the explicit size of the first icon in
            /// each grid, which later icons copy.
            /// </summary>
            public const float palet_icon_width = 120.0f;
            public const float palet_icon_height = 120.0f;
        }

        /// <summary>
        /// Values double as indexes into _palettes. SwitchToolPalette's XOR with PaletteB depends
        /// on A being 0 and B being 1.
        /// </summary>
        public enum PaletteId
        {
            PaletteA,
            PaletteB,
            /// <summary>
            /// Secret has a slot in _palettes, but that slot is left null, so no grid exists for
            /// it.
            /// </summary>
            Secret,
            Empty = PaletteA,   // 空き部屋: Create のある A
            Exist = PaletteB,   // 部屋あり: Edit のある B
        }

        /// <summary>
        /// Integer values index _toolDetails and ToolIcon.IconUVs and also serve as each icon's
        /// itemId, so any new member must keep those tables in step.
        /// </summary>
        public enum ToolId
        {
            None,
            Create,
            Replace,
            Edit,
            Setting,
            Entrance,
            Remove,
            Dummy,      // dummy place holder
        }

        /// <summary>
        /// Pairs a tool id with its display title and with the operator object created for it in
        /// createToolOperators.
        /// </summary>
        public class ToolDetail
        {
            public readonly ToolId Id;
            public readonly string Title;
            public readonly HousingRoomToolOperator Operator;
            public ToolDetail(ToolId id, string title, HousingRoomToolOperator ope)
            {
                Id = id;
                Title = title;
                Operator = ope;
            }
        }

        // UIパーツたち
        private readonly LegacyUIRawImage _windowImage;
        private readonly FieldMessageResource _message;

        /// <summary>
        /// Shown above the grids; callers reach it through RoomProperty and fill it with
        /// ApplyToUIRoomProperty.
        /// </summary>
        private LegacyUIRoomingViewItemMisc.RoomProperty _property; // 部屋情報アイコン
        private readonly LegacyUIRoomingGridPanel[] _palettes; // 2つ目はFloor対応用
        private ToolDetail[] _toolDetails; // ツール詳細
        /// <summary>
        /// Grid currently shown. SetFocusTool and ClearFocusTool search only this grid.
        /// </summary>
        private PaletteId _currentPaletteId;
        /// <summary>
        /// Tool whose icon is highlighted, or None when nothing is highlighted.
        /// </summary>
        private ToolId _currentToolId;

        /// <summary>
        /// Row 0 lists palette A's tools and row 1 lists palette B's, in grid order: entry i goes
        /// to column i % 2, row i / 2. Replace appears in both rows, so each grid holds an icon
        /// with the same itemId.
        /// </summary>
        private readonly ToolId[][] _paletteItems = new ToolId[][]
        {
            new ToolId[]
            {
                ToolId.Create,
                ToolId.Replace,
            },
            new ToolId[]
            {
                ToolId.Edit,
                ToolId.Setting,
                ToolId.Entrance,
                ToolId.Replace,
            },
        };

        public LegacyUIRoomingEditPalette(UICanvas uiCanvas, FieldMessageResource message,
            float width, float height, LegacyUICreator uiCreator)
            : base(uiCanvas.canvasTransform, "ToolPalette")
        {
            this.SetAnchor(RectTransformAnchor.Center);

            // パレットウィンドウ
            this._windowImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
            this._windowImage.SetParent(this._rectTransform);
            this._windowImage.SetAnchor(RectTransformAnchor.Center);
            this._windowImage.SetImage(UIResource.getResource(UIResource.NUM.LOGO_RES_START));
            this._windowImage.SetUVPixel(968, 328, 56, 72);
            this._windowImage.SetNinePatchBorder(24.0f, 40.0f, 24.0f, 24.0f);
            // The background image and this object get the same size, so the window fills the
            // whole palette.
            this._windowImage.SetSize(width, height);
            this.SetSize(width, height);

            // メッセージリソース
            this._message = message;

            // パレットプロパティ表示部分 間取
            this._property = new LegacyUIRoomingViewItemMisc.RoomProperty(this._rectTransform, measure.prop_icon_width, measure.prop_icon_height, uiCreator);
            // Positions the property display inside the palette, 120 units below the centre.
            this._property.SetPosition2(measure.prop_icon_px, measure.prop_icon_py);
            this._property.SetActive(true);

            // パレットグリッド部分
            this._palettes = new LegacyUIRoomingGridPanel[]
            {
                new LegacyUIRoomingGridPanel(this._rectTransform, measure.palet_grid_width, measure.palet_grid_height, measure.palet_grid_column, measure.palet_grid_row, measure.palet_icon_width, measure.palet_icon_height, uiCreator),
                new LegacyUIRoomingGridPanel(this._rectTransform, measure.palet_grid_width, measure.palet_grid_height, measure.palet_grid_column, measure.palet_grid_row, measure.palet_icon_width, measure.palet_icon_height, uiCreator),
                null,
            };
            // Both grids sit at the same spot; SwitchToolPalette keeps only one of them active.
            this._palettes[(int)PaletteId.PaletteA].SetPosition(measure.palet_grid_px, measure.palet_grid_py);
            this._palettes[(int)PaletteId.PaletteB].SetPosition(measure.palet_grid_px, measure.palet_grid_py);

            // ツール達の作成（管理用）
            this.createToolOperators(message);

            // ツールパレットの作成
            this.prepareToolPalette(uiCreator);

            // パレットＡを初期表示する
            this.SwitchToolPalette(PaletteId.PaletteA);

            // 現在ツールを作成時と同じNoneにしておく
            this._currentToolId = ToolId.None;
        }

        public LegacyUIRoomingViewItemMisc.RoomProperty RoomProperty { get { return this._property; } }

        public PaletteId FocusPaletteId { get { return this._currentPaletteId; } }
        public ToolId FocusToolId { get { return this._currentToolId; } }

        /// <summary>
        /// Builds _toolDetails in ToolId order, so that _toolDetails[(int)id].Id equals id. Titles
        /// for the working tools come from the housing NPC UI message table, by message number.
        /// </summary>
        private void createToolOperators(FieldMessageResource message)
        {
            Message msg = message.housingNpcuiMessage;
            string titleKara = "dummy"; // 仮にビルドが通用するように

            // Entry order must match ToolId exactly, because GetToolOperator and createToolPalette
            // index this array by casting the id.
            this._toolDetails = new ToolDetail[]
            {
                new ToolDetail(ToolId.None,     "none", new HousingRoomToolOperator()),
                new ToolDetail(ToolId.Create,   msg.GetMessage(210), new HousingRoomToolCreate()),
                new ToolDetail(ToolId.Replace,  msg.GetMessage(220), new HousingRoomToolReplace()),
                new ToolDetail(ToolId.Edit,     msg.GetMessage(230), new HousingRoomToolEdit()),
                new ToolDetail(ToolId.Setting,  msg.GetMessage(241), new HousingRoomToolSetting()),
                new ToolDetail(ToolId.Entrance, msg.GetMessage(250), new HousingRoomToolEntrance()),
                new ToolDetail(ToolId.Remove,   msg.GetMessage(260), new HousingRoomToolRemove()),
                new ToolDetail(ToolId.Dummy,    titleKara, new HousingRoomToolDummy()),
            };
        }

        /// <summary>
        /// Adds one ToolIcon per listed tool to the chosen grid. Example for palette B: Edit goes
        /// to column 0 row 0, Setting to column 1 row 0, Entrance to column 0 row 1, and Replace to
        /// column 1 row 1.
        /// </summary>
        private void createToolPalette(PaletteId paletteId, ToolId[] paletteItems, LegacyUICreator uiCreator)
        {
            // Icons are created under the palette itself; AddItem then reparents each one into the
            // grid's scroll content.
            RectTransform itemParent = this._rectTransform;

            // Assigned only while it is still null, so it always refers to the first icon and
            // every later icon is constructed from that one.
            LegacyUIRoomingViewItemMisc.ToolIcon last = null;
            for (int i = 0; i < paletteItems.Length; i++)
            {
                ToolId toolId = paletteItems[i];
                ToolDetail detail = this._toolDetails[(int)toolId];

                LegacyUIRoomingViewItemMisc.ToolIcon icon;
                if (last == null)
                {
                    // 初回の先頭アイコン
                    last = icon = new LegacyUIRoomingViewItemMisc.ToolIcon(itemParent, uiCreator);
                    // Only the first icon gets an explicit anchor and size; later icons take their
                    // setup from it through the copying constructor.
                    icon.SetAnchor(RectTransformAnchor.MiddleLeft);
                    icon.SetSize(measure.palet_icon_width, measure.palet_icon_height);
                }
                else
                {
                    // 2番目以後は、前にスタックする形式
                    icon = new LegacyUIRoomingViewItemMisc.ToolIcon(last, itemParent);
                }

                // 共通設定
                icon.itemId = (int)detail.Id;
                icon.SetTitle(detail.Title);
                icon.SetIconUV(LegacyUIRoomingViewItemMisc.ToolIcon.IconUVs[ (int)toolId ]); // アイコンUVは順不同なので、Idで引く。
                // itemId is the ToolId value, and SetFocus later searches for icons by this id.
                icon.SetIcon(true);

                // Row-major placement into two columns: i = 3 gives column 1, row 1. With the 2
                // rows the grid was built with, each list holds at most four tools.
                int ci = i % 2;
                int ri = i / 2;
                this._palettes[(int)paletteId].AddItem(ci, ri, icon);
            }
        }

        /// <summary>
        /// Must run after createToolOperators, because createToolPalette reads titles from
        /// _toolDetails.
        /// </summary>
        private void prepareToolPalette(LegacyUICreator uiCreator)
        {
            this.createToolPalette(PaletteId.PaletteA, this._paletteItems[0], uiCreator);
            this.createToolPalette(PaletteId.PaletteB, this._paletteItems[1], uiCreator);
        }

        public override void Destroy()
        {
            // Only A and B are visited, because the Secret slot holds no grid.
            for (PaletteId id = PaletteId.PaletteA; id <= PaletteId.PaletteB; ++id)
            {
                this._palettes[(int)id].Destroy();
            }

            base.Destroy();
        }

        public void Update()
        {
            // Forwards the per-frame update to both grids, whether shown or hidden.
            for (PaletteId id = PaletteId.PaletteA; id <= PaletteId.PaletteB; ++id)
            {
                this._palettes[(int)id].Update();
            }
        }

        public override void SetSize(float width, float height)
        {
            base.SetSize(width, height);
        }

        public override void SetEnableControl(bool b)
        {
            base.SetEnableControl(b);

            // Toggles input on both grids, including the hidden one.
            for (PaletteId id = PaletteId.PaletteA; id <= PaletteId.PaletteB; ++id)
            {
                this._palettes[(int)id].SetEnableControl(b);
            }
        }

        ////////////////////////////
        // ＵＩアクセス

        // 部屋情報を適用する
        public void ApplyToUIRoomProperty(RoomingEditData detail)
        {
            // 部屋
            string address = TextUtil.Replace(
                this._message.housingNpcuiMessage.GetMessage(3000),
                detail.Floor.ToString(), RoomingUtility.ToAlphabet(detail.Number - 1));
            // The address text is message 3000, with its placeholders filled by TextUtil.Replace
            // from the floor number and from RoomingUtility.ToAlphabet applied to the zero-based
            // room index (Number - 1).
            this._property.SetAddress(address);

            // The score field is always cleared to an empty string.
            string score = string.Empty;
            this._property.SetScore(score);

            // Empty rooms show the fixed text of message 2118 instead of detail.Name.
            string title_nnm = this._message.housingNpcuiMessage.GetMessage(2118);
            this._property.SetName(detail.IsEmpty ? title_nnm : detail.Name);
        }

        public void SwitchToolPalette(PaletteId paleId)
        {
            PaletteId d = paleId;
            // XOR with PaletteB (1) selects the other grid: A (0) gives 1, which is B, and B (1)
            // gives 0, which is A.
            PaletteId c = paleId ^ PaletteId.PaletteB;

            // The requested grid is activated before the other one is hidden, and the request is
            // then recorded as the current palette.
            this._palettes[(int)d].SetActive(true);
            this._palettes[(int)c].SetActive(false);
            this._currentPaletteId = paleId;
        }

        /// <summary>
        /// Returns the item list of the requested grid, as reported by that grid's scroll view.
        /// </summary>
        public List<LegacyUIRoomingViewItem> GetPalettes(PaletteId paleId)
        {
            LegacyUIRoomingGridPanel panel = this._palettes[(int)paleId];
            return panel.GetItems();
        }

        /// <summary>
        /// Indexes _toolDetails by the tool's integer value.
        /// </summary>
        public ToolDetail GetToolOperator(ToolId toolId)
        {
            return this._toolDetails[(int)toolId];
        }

        /// <summary>
        /// Finds icons by itemId, which equals the ToolId value, within the given grid. The old
        /// highlight is removed only if that tool has an icon in this same grid.
        /// </summary>
        private void SetFocus(PaletteId paletteId, ToolId toolId)
        {
            // old focus
            if (this._currentToolId != ToolId.None)
            {
                int oldItemId = (int)this._currentToolId;
                LegacyUIRoomingViewItemMisc.ToolIcon oldIcon = this._palettes[(int)paletteId].FindFirstItem(oldItemId) as LegacyUIRoomingViewItemMisc.ToolIcon;
                if (oldIcon != null)
                {
                    oldIcon.SetFocus(false);
                }
            }
            
            // current focus
            int currentItemId = (int)toolId;
            LegacyUIRoomingViewItemMisc.ToolIcon currentIcon = this._palettes[(int)paletteId].FindFirstItem(currentItemId) as LegacyUIRoomingViewItemMisc.ToolIcon;
            // _currentToolId changes only when the new icon is found. Asking for a tool that has
            // no icon in this grid keeps the recorded tool, even though its highlight has already
            // been removed above.
            if (currentIcon != null)
            {
                currentIcon.SetFocus(true);
                this._currentToolId = toolId;
            }
        }

        /// <summary>
        /// Acts on the grid that is currently shown, so call SwitchToolPalette first when the grid
        /// changes.
        /// </summary>
        public void SetFocusTool(ToolId toolId)
        {
            this.SetFocus(this._currentPaletteId, toolId);
        }

        /// <summary>
        /// Unhighlights every icon in the current grid, whichever one was focused, and then resets
        /// the recorded tool to None. Each item is cast to ToolIcon, which holds for grids filled
        /// by createToolPalette.
        /// </summary>
        public void ClearFocusTool()
        {
            List<LegacyUIRoomingViewItem> palItems = this._palettes[(int)this._currentPaletteId].GetItems();
            for (int i = 0; i < palItems.Count; i++)
            {
                (palItems[i] as LegacyUIRoomingViewItemMisc.ToolIcon).SetFocus(false);
            }

            this._currentToolId = ToolId.None;
        }
    }
}
