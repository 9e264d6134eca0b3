/*
 * Shows an integer or a short string as a row of digit sprites cut from one sheet, drawn either by
 * one number image or by one image per digit. setType picks the cell size, digit step and which of
 * the two paths is used. setDigitMax, setDrawZoom and setDrawLeftSideZero set the layout, and
 * createObjects builds the images. setNumber and setText rewrite each digit's UV from the ones
 * place up, and setEachDigitShowStatus hides leading zeros unless padding is on. setPosition
 * centres the row on x, and updateNormal can alternate a blink pattern every frame.
 */
using UnityEngine;

namespace Briletro
{
    public class UIImageNumber : UIBase
    {
        public enum TYPE
        {
            HP,
            TIME,
            BATTERY_REMAINING,
            BUFF_EFFECTIVE_BY_REAL_MONEY,	//課金アイテムによる効果
            BUFF_EFFECTIVE_BATTLE,					//バトル中の効果表示
            BUFF_EFFECTIVE_BATTLE_REMAINING_30SECOND,	//バトル中の効果表示(残り30秒)
            BUFF_EFFECTIVE_BATTLE_REMAINING_10SECOND,	//バトル中の効果表示(残り10秒)
            CHAIN,									//チェイン数
            CHAIN_SHINE,			//チェイン数(輝き)
            PLAYER_CASTTIME,	//プレイヤーのスキル発動準備時間
            PLAYER_COOLTIME,	//プレイヤーのスキルクールタイム
            ON_SKILLPANEL_RECOVER,	//チェインの上（スキル回復ゲージ）に飛ぶ回復数値
            PLAYER_SKILLCOST,		//プレイヤーのスキルコスト値
            HP_DAMAGE_ON_ENEMY,	//敵にくらったダメージ値
            HP_DAMAGE_ON_PC,		//プレイヤーにくらったダメージ値
            HP_RECOVERY,			//体力回復
            PLAYER_RECOVERY,		//プレイヤー戦闘回復量
            CUTTED_DAMAGE_RATE_BY_CHAIN,	//チェイン数による被ダメージ軽減割合
            CUTTED_DAMAGE_RATE_BY_CHAIN_SHINE,	//チェイン数による被ダメージ軽減割合(輝き)
        }

        /// <summary>
        /// Also sets the length of uiImageMaterial and eachNum on the per-digit path; changing it
        /// after creation rebuilds them through setDigitMax.
        /// </summary>
        protected int digitMax = 0;	//numberがdigitMax桁に納まるように描写する

        //ここではじまるものはcreateオブジェクトまで
        private bool leftSideZeroFlag = true;	//左側をゼロで埋める

        //ここではじまるものはcreateオブジェクトまで
        private int numberMax = -1;

        private bool blinkAnimationFlag = false;	//瞬き
        /// <summary>
        /// Centres only the visible digits (see getTotalSize) and, on the single-image path,
        /// selects the centre anchor.
        /// </summary>
        private bool keepCenterFlag;

        private int number;
        private string text;

        protected UIWrapImage[] uiImageMaterial;
        /// <summary>
        /// Digit value per position, index 0 being the ones digit; text mode may store mark indices
        /// 10 and 11 or raw character codes.
        /// </summary>
        protected int[] eachNum;

        /// <summary>
        /// Non-null only for the types setType marks as simple; once created it stays, so later
        /// setType calls keep the single-image path.
        /// </summary>
        private UIWrapImage simpleImage;

        private UIResource.NUM resourceNum;
        private int getPosX;
        private int getPosY;

        private int imageWidth;			//UVの幅
        private int imageHeight;		//UVの高さ

        /// <summary>
        /// Horizontal step between digit centres before zoom; setType overwrites it.
        /// </summary>
        private int offsetToNextDigit = 32;
        private int fontDrawHeight = 64;

        private float drawZoom = 1.0f;

        private int blinkAnimationCount = 0;
        private int currentAnimationPattern = 0;
        /// <summary>
        /// Lookup for text mode, where the index is the sheet column; slots 10 and 11 hold '\0'
        /// until TIME or BATTERY_REMAINING fills them, and they are skipped while empty.
        /// </summary>
        private char[] characterMark = new char[12];

        public UIImageNumber(UICanvas _canvasManager) : base(_canvasManager)
        {
            characterMark[0] = '0';
            characterMark[1] = '1';
            characterMark[2] = '2';
            characterMark[3] = '3';
            characterMark[4] = '4';
            characterMark[5] = '5';
            characterMark[6] = '6';
            characterMark[7] = '7';
            characterMark[8] = '8';
            characterMark[9] = '9';
        }

        public void setType(TYPE type)
        {
            // Types without a case keep the previous UV fields but end with a digit step of 0.
            int offsetToNextDigitLocal = 0;

            blinkAnimationFlag = false;
            // Every type reads from this one sheet; getPosY picks the row.
            resourceNum = UIResource.NUM.TITLE_ILLUST;

            bool simpleImageFlag = false;
            switch (type)
            {
                case TYPE.HP:
                    getPosY = 0;
                    imageWidth = 16;
                    imageHeight = 24;
                    offsetToNextDigitLocal = 16;
                    simpleImageFlag = true;
                    break;
                case TYPE.TIME:
                    getPosY = 24;
                    imageWidth = 16;
                    imageHeight = 32;
                    offsetToNextDigitLocal = 16;
                    // Marks stay after later setType calls, since no case clears them.
                    characterMark[10] = ':';
                    characterMark[11] = '-';
                    break;
                case TYPE.BATTERY_REMAINING:
                    getPosY = 56;
                    imageWidth = 16;
                    imageHeight = 16;
                    offsetToNextDigitLocal = 10;
                    characterMark[10] = '%';
                    break;
                case TYPE.BUFF_EFFECTIVE_BATTLE:
                    getPosY = 384;
                    imageWidth = 16;
                    imageHeight = 16;
                    offsetToNextDigitLocal = 9;
                    break;
                case TYPE.BUFF_EFFECTIVE_BATTLE_REMAINING_30SECOND:
                    getPosY = 400;
                    imageWidth = 16;
                    imageHeight = 16;
                    offsetToNextDigitLocal = 9;
                    break;
                case TYPE.BUFF_EFFECTIVE_BATTLE_REMAINING_10SECOND:
                    getPosY = 416;
                    imageWidth = 16;
                    imageHeight = 16;
                    offsetToNextDigitLocal = 9;
                    break;
                case TYPE.CHAIN:
                    getPosY = 216;
                    imageWidth = 48;
                    imageHeight = 56;
                    offsetToNextDigitLocal = 40;
                    break;
                case TYPE.CHAIN_SHINE:
                    getPosY = 272;
                    imageWidth = 48;
                    imageHeight = 56;
                    offsetToNextDigitLocal = 40;
                    break;
                case TYPE.PLAYER_CASTTIME:
                    getPosY = 352;
                    imageWidth = 32;
                    imageHeight = 32;
                    offsetToNextDigitLocal = 24;
                    break;
                case TYPE.HP_DAMAGE_ON_ENEMY:
                    getPosY = 72;
                    imageWidth = 32;
                    imageHeight = 48;
                    offsetToNextDigitLocal = 32;
                    simpleImageFlag = true;
                    break;
                case TYPE.HP_DAMAGE_ON_PC:
                    getPosY = 120;
                    imageWidth = 32;
                    imageHeight = 48;
                    offsetToNextDigitLocal = 32;
                    simpleImageFlag = true;
                    break;
                case TYPE.HP_RECOVERY:
                    getPosY = 168;
                    imageWidth = 32;
                    imageHeight = 48;
                    offsetToNextDigitLocal = 32;
                    simpleImageFlag = true;
                    break;
                case TYPE.CUTTED_DAMAGE_RATE_BY_CHAIN:
                    getPosY = 328;
                    imageWidth = 24;
                    imageHeight = 24;
                    offsetToNextDigitLocal = 14;
                    break;
                case TYPE.CUTTED_DAMAGE_RATE_BY_CHAIN_SHINE:
                    getPosY = 328;
                    imageWidth = 24;
                    imageHeight = 24;
                    offsetToNextDigitLocal = 14;
                    break;
            }

            if (simpleImageFlag)
            {
                // The first simple type creates the image and createObjects applies its UVs later;
                // an existing image gets the new base UV and cell size right away.
                if (simpleImage == null)
                {
                    simpleImage = new UIWrapImage(uiCanvas, UICanvas.PARTS_TYPE.NUMBER);
                }
                else
                {
                    simpleImage.setNumberBaseUV(new Vector2(getPosX,getPosY));
                    simpleImage.setNumberBaseSize(new Vector2(imageWidth,imageHeight));
                }
            }

            offsetToNextDigit = offsetToNextDigitLocal;
            fontDrawHeight = imageHeight;
            // Draw height always equals cell height; width and height are recomputed from the new
            // cell and step.
            calculateSize();
        }

        private void createWrapImageArray()
        {
            // The single image draws any digit count itself, so only its parameters change.
            if (simpleImage != null)
            {
                simpleImage.setNumberDigit(digitMax);
                simpleImage.setNumberZeroPadding(leftSideZeroFlag);
                simpleImage.setSize(digitMax * offsetToNextDigit, fontDrawHeight);
                return;
            }

            if (uiImageMaterial != null)
            {
                for (int i = 0; i < uiImageMaterial.Length; i++)
                {
                    // The old digit images are destroyed before new ones are made.
                    uiImageMaterial[i].setDestroyImmediately();
                }
            }

            // The new digit images are made as createObjects makes them.
            createObjects();
            // createObjects does not place the digits, so positions are applied again here.
            setPosition(x, y);
        }

        private void initEachNumber()
        {
            if (simpleImage != null)
            {
                return;
            }

            // Zoom scales each digit's draw size; the single-image path ignores drawZoom.
            for (int i = 0; i < digitMax; i++)
            {
                uiImageMaterial[i].setSize((int)(imageWidth * drawZoom), (int)(fontDrawHeight * drawZoom));
            }
        }

        public void setDrawZoom(float _zoom)
        {
            drawZoom = _zoom;
            // Before creation the zoom is only stored, and createObjects applies it through
            // initEachNumber.
            if (objectsCreatedFlag)
            {
                initEachNumber();
                calculateSize();
            }
        }

        protected override void createObjects()
        {
            if (simpleImage != null)
            {
                addOptionalUIAndInstantiate(simpleImage);
                simpleImage.setImage(UIResource.getResource(resourceNum));
                simpleImage.setNumberBaseUV(new Vector2(getPosX, getPosY));
                simpleImage.setNumberBaseSize(new Vector2(imageWidth, imageHeight));
                simpleImage.setNumberValue(number);
                simpleImage.setNumberDigit(digitMax);
                simpleImage.setNumberZeroPadding(leftSideZeroFlag);
                // Right anchoring keeps the ones digit fixed; centre anchoring matches
                // keepCenterFlag.
                simpleImage.setNumberAnchor(keepCenterFlag ? NumberRawImageAnchor.Center : NumberRawImageAnchor.Right);

                // Size is step times digit count, e.g. 4 digits at step 32 give 128x48 for
                // HP_DAMAGE_ON_ENEMY.
                simpleImage.setSize(digitMax * offsetToNextDigit, fontDrawHeight);
                return;
            }

            // Arrays are sized to digitMax as it is now; setDigitMax after creation rebuilds them.
            uiImageMaterial = new UIWrapImage[digitMax];
            eachNum = new int[digitMax];

            for (int i = 0; i < digitMax; i++)
            {
                UIWrapImage image = new UIWrapImage(uiCanvas);
                addOptionalUIAndInstantiate(image);
                image.setImage(UIResource.getResource(resourceNum));

                //レジューム後にパラメータ設定を行う。
                image.setIndependentResumeFlag(true);

                uiImageMaterial[i] = image;
            }
            initEachNumber();
            // Text, when set, takes precedence over number.
            if (text == null)
            {
                createImageUI();
            }
            else
            {
                createImageUIFromText(text);
            }
        }

        //毎フレーム呼ばれる
        protected override void updateNormal()
        {
            //瞬っている場合は
            if (blinkAnimationFlag)
            {
                // Frames are counted in a 20-frame cycle: pattern 0 for frames 0 to 9 and pattern
                // 1 for frames 10 to 19, redrawn only at each switch.
                if (blinkAnimationCount == 0)
                {
                    currentAnimationPattern = 0;
                    createImageUI();
                }
                else if (blinkAnimationCount == 10)
                {
                    currentAnimationPattern = 1;
                    createImageUI();
                }

                blinkAnimationCount++;
                if (blinkAnimationCount >= 20)
                {
                    blinkAnimationCount = 0;
                }
            }
        }


        /// <summary>
        /// 数値のUV位置を変更する。（ここでは位置を変更するのみ）
        /// </summary>
        private void createImageUI()
        {
            if (simpleImage != null)
            {
                simpleImage.setNumberValue(number);
                return;
            }

            // Digits are taken from the ones place up: 305 in 3 digits gives 5, 0, 3, and places
            // beyond the number get 0.
            int workNum = number;
            for (int i = 0; i < digitMax; i++)
            {
                int eachNum = workNum % 10;
                workNum /= 10;
                setEachNumberUVPixel(i, eachNum);
            }
            setEachDigitShowStatus();
        }

        private void setEachNumberUVPixel(int digit, int eachDigitNum)
        {
            eachNum[digit] = eachDigitNum;
            int UVImagePicsel = 0;

            //瞬き時に指定パターンから取る場合
            if (blinkAnimationFlag)
            {
                // Blinking draws every digit from column 0 or 1, whatever its value.
                UVImagePicsel = currentAnimationPattern * imageWidth + getPosX;
            }
            else
            {
                // Column is value times cell width: digit 7 with 16-pixel cells starts at x 112.
                UVImagePicsel = eachDigitNum * imageWidth + getPosX;
            }

            uiImageMaterial[digit].setUVPixel(UVImagePicsel, 0 + getPosY, imageWidth, imageHeight);
        }

        private void createImageUIFromText(string _text)
        {
            for (int i = 0; i < digitMax; i++)
            {
                // Reads the text from its end so index 0 is the rightmost character; places beyond
                // the text draw as 0.
                int sourceTextIndex = _text.Length - i - 1;
                int eachNum;
                if (sourceTextIndex < 0)
                {
                    eachNum = 0;
                }
                else
                {
                    eachNum = _text[sourceTextIndex];
                }
                // Matched characters become their column and unmatched ones keep their character
                // code: TIME with digitMax 5 and "12:3" gives 3, 10, 2, 1, 0.
                for (int k = 0; k < characterMark.Length; k++)
                {
                    if (characterMark[k] == 0)
                    {
                        continue;
                    }
                    if (eachNum == characterMark[k])
                    {
                        eachNum = k;
                        break;
                    }
                }
                setEachNumberUVPixel(i, eachNum);
            }
            setEachDigitShowStatus();
        }

        protected override void afterInstantiateOrResume(bool instantiate)
        {
            base.afterInstantiateOrResume(instantiate);
            // Decides again which digits are shown after creation or resume.
            setEachDigitShowStatus();
        }

        private void setEachDigitShowStatus()
        {
            if (simpleImage != null)
            {
                return;
            }

            // Nothing changes while this number itself is suspended.
            if (getSuspendFlag() == false)
            {
                int notZeroHeadDigitIndex = getNotZeroHeadDigit();

                for (int i = 0; i < digitMax; i++)
                {
                    UIWrapImage eachImageMaterial = uiImageMaterial[i];
                    // Positions up to the highest nonzero digit are shown, or all of them when
                    // zero padding is on: 7 in 3 digits without padding shows only index 0.
                    if (i < notZeroHeadDigitIndex || leftSideZeroFlag)
                    {
                        if (eachImageMaterial.getSuspendFlag())
                        {
                            eachImageMaterial.resume();
                        }
                    }
                    else
                    {
                        if (!eachImageMaterial.getSuspendFlag())
                        {
                            eachImageMaterial.setSuspendImmediately();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// ゼロでない先頭の桁を取る。全部ゼロの場合は0を取る
        /// </summary>
        /// <returns></returns>
        public int getNotZeroHeadDigit()
        {
            int notZeroHeadDigitIndex = 0;
            bool notZeroFlag = false;

            for (int i = 0; i < digitMax; i++)
            {
                // For digit values 0 to 9, index 0 always counts and each later digit of 1 or more
                // moves the result to its index + 1: 305 gives 3, 040 gives 2, and 0 gives 1; the
                // result is 0 only when digitMax is 0.
                if (!notZeroFlag || eachNum[i] >= 1)
                {
                    //上からすり抜けてきたものはもう上に帰ることはないのでnotZeroHeadDigitを無条件更新する
                    //あとは0以下を無視する
                    notZeroHeadDigitIndex = i + 1;
                }

                if (eachNum[i] <= 9)
                {
                    notZeroFlag = true;
                }
            }
            return notZeroHeadDigitIndex;
        }

        public void setNumber(int _number)
        {
            // Setting the same number again is skipped only in number mode; after setText it
            // always redraws.
            if (number == _number && text == null)
            {
                return;
            }
            // A maximum of N clamps to -N..N: with 999, 1500 becomes 999 and -2000 becomes -999;
            // -1 turns clamping off.
            if (numberMax != -1)
            {
                if (_number < -numberMax)
                {
                    _number = -numberMax;
                }
                else if (_number > numberMax)
                {
                    _number = numberMax;
                }
            }
            number = _number;
            // Clearing text returns to number mode.
            text = null;
            if (objectsCreatedFlag)
            {
                createImageUI();
                // The visible digit count may change, so a centred row is laid out again.
                if (keepCenterFlag)
                {
                    setPosition(x, y);
                }
            }
        }

        public void setMaxNumber(int _number)
        {
            numberMax = _number;
        }

        public int getNumber()
        {
            return number;
        }

        public void setText(string _text)
        {
            if (text == _text)
            {
                return;
            }
            // Text stays in effect until setNumber clears it.
            text = _text;
            if (objectsCreatedFlag)
            {
                createImageUIFromText(text);
                if (keepCenterFlag)
                {
                    setPosition(x, y);
                }
            }
        }

        public void setDigitMax(int _digit)
        {
            digitMax = _digit;
            if (objectsCreatedFlag)
            {
                // The images are rebuilt for the new count, then the size follows.
                createWrapImageArray();
                calculateSize();
            }
        }

        public int getDigitMax()
        {
            return digitMax;
        }

        public void setDrawLeftSideZero(bool _flag, bool _keepCenterFlag)
        {
            // Only stored here; createObjects, setEachDigitShowStatus and getTotalSize read them
            // later.
            leftSideZeroFlag = _flag;
            keepCenterFlag = _keepCenterFlag;
        }

        private void calculateSize()
        {
            // CHAIN with 3 digits gives (48 + 40 * 2) * 1.0 = 128 wide and 56 high.
            if (digitMax == 0)
            {
                width = 0;
            }
            else if (digitMax < 1)
            {
                width = (int)(imageWidth * drawZoom);
            }
            else
            {
                width = (int)(((imageWidth + offsetToNextDigit * (digitMax - 1))) * drawZoom);
            }
            height = (int)(fontDrawHeight * drawZoom);
        }

        public int getTotalSize()
        {
            int localDigitMax;
            if (keepCenterFlag)
            {
                // Centred mode measures only the visible digits: 7 in 3 CHAIN digits gives 1 * 40
                // = 40.
                localDigitMax = getNotZeroHeadDigit();
            }
            else
            {
                localDigitMax = digitMax;
            }
            return (int)(localDigitMax * offsetToNextDigit * drawZoom);
        }

        public override void setPosition(int _x, int _y)
        {
            base.setPosition(_x, _y);
            if (objectsCreatedFlag)
            {
                if (simpleImage != null)
                {
                    // The single image is placed at the point itself, and its anchor handles
                    // alignment.
                    simpleImage.setPosition(_x, _y);
                    return;
                }
                int workTotalSize = getTotalSize();
                for (int i = 0; i < digitMax; i++)
                {
                    // With step 40, zoom 1 and 3 digits the total is 120, so digits 0, 1, 2 sit at
                    // x + 40, x and x - 40, with the ones digit on the right.
                    uiImageMaterial[i].setPosition(x + workTotalSize / 2 - i * (int)(offsetToNextDigit * drawZoom) - (int)(offsetToNextDigit * drawZoom / 2), y);
                }
            }
        }
    }
}
