/*
 * Shows the player's casino medal count in a panel at the top right of the common canvas. The
 * panel has a dark translucent nine-slice background, a medal icon on the left and a
 * comma-separated number. The number comes from a private copy, _medalNum, loaded from the user
 * data by RefleshCasinoMedalNum. SetUseMedalNum and SetMedalNum change only this copy, so the
 * display can differ from the inventory until the next refresh. Slide-in and slide-out run through
 * the animation root.
 */
using UnityEngine;

namespace Briletro
{
    public class LegacyUICasinoMedalHeader
    {
        private LegacyUIAnimationObjectNew _animObject;//制御オブジェクト
        private LegacyUIRawImage _baseImage;
        private LegacyUIRawImage _casinoMedalIconImage;
        private CustomText _medalNumText; // "$"文字列
        private int _medalNum; //表示するメダル数
        private UserData _userData;

        /// <summary>
        /// Panel size; Height also serves as the source size of the square background and icon
        /// cells in the texture.
        /// </summary>
        private const int Width = 170;
        private const int Height = 40;

        public LegacyUICasinoMedalHeader(LegacyUICreator uiCreator, UserData userData, CasinoUIResourceCache uiResource)
        {
            UICanvas uiCanvas = UICanvasManager.getInstance().getCanvas(UICanvasManager.CanvasType.Common);
            _userData = userData;

            _animObject = new LegacyUIAnimationObjectNew(uiCanvas.canvasTransform);
            _animObject.SetAnimationType(LegacyUIAnimationObjectNew.AnimationType.SlideInFromRight);
            _animObject.SetAnchor(RectTransformAnchor.TopRight);
            _animObject.SetSize(170, 40);
            RectTransform rect = _animObject.GetTransform();

            Object titleIllust = UIResource.getResource(UIResource.NUM.TITLE_ILLUST_ALPHA);
            Object casinoResourceTexture = uiResource.GetResource(CasinoUIResourceCache.Type.Casino);

            //背景イメージ
            _baseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator);

            _baseImage.SetParent(rect);
            _baseImage.SetAnchor(RectTransformAnchor.Center);
            _baseImage.SetImage(titleIllust);
            _baseImage.SetUVPixel(42,196, Height, Height); //UnderLay リソースのピクセル指定
            _baseImage.SetNinePatchBorder(19,19,19,19); //9スライス分割指定
            _baseImage.SetSize(170,40);
            _baseImage.SetColor(UIGlobal.IMAGE_COLOR_BLACK);
            _baseImage.SetAlphaColor(0.75f);

            // メダルのアイコン画像
            _casinoMedalIconImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.Normal, uiCreator);
            _casinoMedalIconImage.SetParent(rect);
            _casinoMedalIconImage.SetAnchor(RectTransformAnchor.Left);
            _casinoMedalIconImage.SetImage(casinoResourceTexture);
            _casinoMedalIconImage.SetUVPixel(384, 0, Height, Height);
            _casinoMedalIconImage.SetSize(40, 40);
            _casinoMedalIconImage.SetPosition(0, 0);

            //"$"キャストテキスト作成
            _medalNumText = uiCreator.CreateClipRectText();
            _medalNumText.rectTransform.SetParent(rect, false);
            _medalNumText.rectTransform.SetAnchor(RectTransformAnchor.Left);
            _medalNumText.alignment = TextAnchor.MiddleRight;
            _medalNumText.fontSize = 22;
            _medalNumText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
            _medalNumText.SetPosition(148, 0);

            // Fills the text from the inventory, then places the panel; both methods are public
            // for later refreshes.
            RefleshCasinoMedalNum();

            LocateObjects();
        }

        public void Destroy(){
            if (_animObject != null)
            {
                _animObject.Destroy();
                _animObject = null;
            }
        }

        public void RefleshCasinoMedalNum()
        {
            // Reloads from the inventory, discarding any local changes made by SetUseMedalNum or
            // SetMedalNum.
            _medalNum = _userData.inventory.casinoMedal.money;
            _medalNumText.text = TextUtil.GetNumberTextWithComma(_medalNum);
        }

        public void SetActive(bool b)
        {
            _animObject.SetActive(b);
        }

        public void SetColorByIndex(int index)
        {
            index = Mathf.Clamp(index, 0, 3);
            // Icon cells are 40 wide side by side, so index 2 reads from x = 384 + 80 = 464.
            _casinoMedalIconImage.SetUVPixel(384 + Height * index, 0, Height, Height);
        }

        /// <summary>
        /// メダル利用数を減らし、表示メダル数テキストに反映させる
        /// </summary>
        public void SetUseMedalNum(int useMedalNum)
        {
            _medalNum -= useMedalNum;
            _medalNumText.text = TextUtil.GetNumberTextWithComma(_medalNum);
        }

        /// <summary>
        /// 表示メダル数を設定し、表示メダル数テキストに反映させる
        /// </summary>
        public void SetMedalNum(int medalNum)
        {
            _medalNum = medalNum;
            _medalNumText.text = TextUtil.GetNumberTextWithComma(_medalNum);
        }

        /// <summary>
        /// UIに現状表示されているカジノメダル数を取得
        /// </summary>
        public int GetDisPlayMedalNum()
        {
            return _medalNum;
        }

        /// <summary>
        /// 位置調整
        /// </summary>
        public void LocateObjects()
        {
            // Uses the global screen coords rather than the canvas's own. 85 and 20 are half the
            // panel's 170 by 40 size, and they leave a further 16 from the right bound and 72 (40
            // + 32) from the top bound.
            var coords = UIGlobal.uiScreen.coords;
            var rightX = coords.getRightX();
            var topY = coords.getTopY();
            _animObject.SetPosition(-rightX - 85 - 16, -topY - 20 - 40 - 32);
        }

        public bool IsAnimation()
        {
            return _animObject.IsAnimation();
        }

        public void StartOpenAnimation(){
            _animObject.StartOpenAnimation();
        }

        public void StartCloseAnimation(){
            _animObject.StartCloseAnimation();
        }
    }
}
