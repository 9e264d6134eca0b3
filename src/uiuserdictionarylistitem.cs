/*
 * A list row that shows a shortcut and its phrase in a 2x2 grid of labelled text boxes, with a
 * button covering the whole 550x80 row. Setup fills the row and stores its index and strings, and
 * Clear sets the index to -1 so clicks are ignored. setPosition lays out the four boxes around the
 * row's center. On each normal update the row checks the button and, if a filled row was pushed,
 * plays a sound and calls OnClick with the stored index, shortcut and phrase.
 */
using UnityEngine;

namespace Briletro
{
    public class UIUserDictionaryListItem : UIBase {
        public static readonly int	UINameWidth  = 100;
        public static readonly int	UINameHeight = 40;
        public static readonly int	UITextWidth  = 450;
        public static readonly int	UITextHeight = 40;
        /// <summary>
        /// 550 by 80: a name column plus a text column, in two rows.
        /// </summary>
        private static readonly int	UIWidth  = UINameWidth + UITextWidth;
        private static readonly int	UIHeight = UINameHeight + UITextHeight;
        private static readonly int InvalidIndex    = -1;

        UITextAndBG         uiShortcutName;
        UITextAndBG         uiShortcutText;
        UITextAndBG         uiPharseName;
        UITextAndBG         uiPharseText;
        UIWrapButton        button;
        int     index;
        string  shortcutStr;
        string  phraseStr;
        Message message;

        public delegate void ClickCallback( int arg1, string arg2, string arg3);
        public ClickCallback OnClick;

        public UIUserDictionaryListItem( UICanvas _canvas, Message _message)
		: base( _canvas) {
            message = _message;
			setSize( UIWidth, UIHeight);
		}

        protected override void createObjects() {
            // Name欄
            uiShortcutName = new UITextAndBG(uiCanvas);
            addOptionalUIAndInstantiate(uiShortcutName);
            // The label boxes take fixed message ids 4302 and 4303; only the two text boxes change
            // from row to row.
            uiShortcutName.SetText( message.GetMessage(4302));
            uiShortcutName.SetBGSize( UINameWidth, UINameHeight);
            uiShortcutName.SetBGImage( UIResource.getResource( UIResource.NUM.LOGO_RES_START));
            uiShortcutName.SetBGImageUV(432, 960, 24, 64);

            uiShortcutText = new UITextAndBG(uiCanvas);
            addOptionalUIAndInstantiate(uiShortcutText);
            uiShortcutText.SetBGSize( UITextWidth, UITextHeight);
            uiShortcutText.SetBGImage( UIResource.getResource( UIResource.NUM.LOGO_RES_START));
            uiShortcutText.SetBGImageUV(432, 960, 24, 64);

            // Pharse欄
            uiPharseName = new UITextAndBG(uiCanvas);
            addOptionalUIAndInstantiate(uiPharseName);
            uiPharseName.SetText( message.GetMessage(4303));
            uiPharseName.SetBGSize( UINameWidth, UINameHeight);
            uiPharseName.SetBGImage( UIResource.getResource( UIResource.NUM.LOGO_RES_START));
            uiPharseName.SetBGImageUV(432, 960, 24, 64);

            uiPharseText = new UITextAndBG(uiCanvas);
            addOptionalUIAndInstantiate(uiPharseText);
            uiPharseText.SetBGSize( UITextWidth, UITextHeight);
            uiPharseText.SetBGImage( UIResource.getResource( UIResource.NUM.LOGO_RES_START));
            uiPharseText.SetBGImageUV(432, 960, 24, 64);

            // Button
            button  = new UIWrapButton(uiCanvas);
            addOptionalUIAndInstantiate(button);
            // The button covers the full row, so a tap anywhere on it selects the row.
            button.setSize( UIWidth, UIHeight);

            // 色あて、９Ｐａｔｃｈ化
            uiShortcutName.SetBGImageNinePatch( 8,  0,  8, 0);
            uiPharseName.SetBGImageNinePatch( 8,  0,  8, 0);
            uiShortcutText.SetBGImageNinePatch( 8,  0,  8,  0);
            uiPharseText.SetBGImageNinePatch( 8,  0,  8,  0);
            uiShortcutName.SetTextColor( Color.black);
            uiShortcutText.SetTextColor( Color.black);
            uiPharseName.SetTextColor( Color.black);
            uiPharseText.SetTextColor( Color.black);
        }

        // Text用意
        public void Setup( int _idx, string _shortcut, string _pharse) {
            index   = _idx;
            shortcutStr = _shortcut;
            phraseStr   = _pharse;
            uiShortcutText.SetText( _shortcut);
            uiPharseText.SetText( _pharse);
        }

        // Text消去
        public void Clear(){
            // Only the index is reset; the index check in updateNormal is what disables clicks on
            // a cleared row.
            index   = InvalidIndex;
            uiShortcutText.SetText( string.Empty);
            uiPharseText.SetText( string.Empty);
        }

        public override void setPosition( int _x, int _y){
            base.setPosition( _x, _y);
            // Children are laid out again on every move, so Setup and Clear never need to
            // reposition anything.
            LocateObjects();
        }

        private void LocateObjects() {
            int dstX    = x;
            int dstY    = y;
            int dstWidth  = (int)uiShortcutName.GetBGSize().x + (int)uiShortcutText.GetBGSize().x;

            // Columns are centered on x: with widths 100 and 450, dstWidth is 550, the name column
            // center is x - 225 and the text column center is x + 50; the rows sit half a box
            // height from y, at y - 20 and y + 20.
            int leftX   = dstX + (int)uiShortcutName.GetBGSize().x/2 - dstWidth/2;
            int rightX  = dstX + (int)uiShortcutName.GetBGSize().x + (int)uiShortcutText.GetBGSize().x/2 - dstWidth/2;
            
            uiShortcutName.setPosition( leftX,  dstY - (int)uiShortcutName.GetBGSize().y/2);
            uiShortcutText.setPosition( rightX, dstY - (int)uiShortcutText.GetBGSize().y/2);
            uiPharseName.setPosition(   leftX,  dstY + (int)uiPharseName.GetBGSize().y/2);
            uiPharseText.setPosition(   rightX, dstY + (int)uiPharseText.GetBGSize().y/2);

            button.setPosition( x, y);
        }

        protected override void updateNormal() {
            if( index != InvalidIndex) {
                // OnClick is called without a null check, so a listener must be set before a
                // filled row can be pushed.
                if( button.getPushedFlag()) {
                    SoundManager.PlaySE( 1004);
                    OnClick( index, shortcutStr, phraseStr);
                }
            }
        }
    }
}
