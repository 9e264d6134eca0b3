/*
 * Builds and drives an equipment status panel on a Unity canvas: a titled window with one row per
 * stat, each showing a base value and, when the after value is higher, a highlighted increase,
 * plus an optional column of passive slot rows. LegacyUIEquipParameter owns the window and creates
 * one LegacyUIEquipParameterData row per StatusType entry below Max. Callers push base values and
 * after values, and each row compares the two to decide whether to show the difference.
 * ShowPassiveStatus fills the slot rows and switches the window between a 290-wide and a 550-wide
 * layout. LegacyUIEquipParameterView wraps one panel plus a toggle button: Init runs once, Open
 * and Close set the animation target, and UpdateAnimation scales and slides both each frame.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Briletro
{
    public class LegacyUIEquipParameter
    {
        /// <summary>
        /// Equal to the narrow layout width that LocateObjects applies; the layout code uses the
        /// literal rather than this constant.
        /// </summary>
        public const int Width = 290;
        
        public const int Height = 260;

        /// <summary>
        /// X centre of every passive background row; the slot title image and label are placed
        /// leftwards from this value.
        /// </summary>
        private const float X_TARGET_POSITION = 127f;
        
        private GameObject _gameObject;
        
        /// <summary>
        /// Root of the panel, anchored to the parent's top right; LegacyUIEquipParameterView writes
        /// its localScale directly to animate it.
        /// </summary>
        public RectTransform _rectTransform;
        
        /// <summary>
        /// Indexed by (int)StatusType, so each enum value maps to exactly one row.
        /// </summary>
        private LegacyUIEquipParameterData[] _statusItem;
        
        /// <summary>
        /// Max is a count rather than a stat; InitStatusItems casts each index to this enum, so
        /// declaration order sets the row order from top to bottom.
        /// </summary>
        public enum StatusType {
            Level,
            LimitLevel,
            HitPoint,
            Attack,
            MagicAttack,
            Defense,
            MagicDefense,
            Max,
        }

        /// <summary>
        /// These stay null until CreatePassiveStatus runs, and ShowPassiveStatus reads their
        /// lengths, so that call must come first.
        /// </summary>
        private LegacyUIRawImage[] _passiveBaseImages;
        private LegacyUIRawImage[] _passiveBaseTitleImages;
        private CustomText[] _passiveTypeTexts;
        private CustomText[] _passiveTypeNames;
        
        private LegacyUIRawImage _windowImage;
        private CustomText _windowTitleText;
        
        /// <summary>
        /// When true, the window frame and title are hidden at creation, leaving only the stat rows
        /// visible.
        /// </summary>
        private bool _isBlackSmith = false;

        private FieldMessageResource _message;

        /// <summary>
        /// _message is stored before CreateObjects because the rows read it in SetType while they
        /// are being built.
        /// </summary>
        public LegacyUIEquipParameter(RectTransform parent, FieldMessageResource message, bool isBlackSmith, LegacyUICreator uiCreator)
        {
            _message = message;
            _isBlackSmith = isBlackSmith;

            CreateObjects(parent, uiCreator);
        }
        
        private void CreateObjects(RectTransform parent, LegacyUICreator uiCreator)
        {
            _gameObject = new GameObject( "StatusWindow");
            _rectTransform = _gameObject.AddComponent<RectTransform>();
            // Passing false keeps local values, so the root is positioned in the parent's space
            // rather than keeping a world position.
            _gameObject.transform.SetParent(parent, false);
            _rectTransform.SetAnchor(RectTransformAnchor.TopRight);
            
            Texture texture = (Texture)UIResource.getResource(UIPreset.GetCommonTexture());
            
            _windowImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
            _windowImage.SetParent(_rectTransform);
            _windowImage.SetAnchor(RectTransformAnchor.Center);
            _windowImage.SetImage(texture);
            _windowImage.SetUVPixel(968, 328, 56, 72);
            _windowImage.SetNinePatchBorder(24, 40, 24, 24);
            // The frame is shown only outside the blacksmith mode; the rows are still parented to
            // it, so they remain in its hierarchy either way.
            _windowImage.SetVisible(!_isBlackSmith);

            _windowTitleText = uiCreator.CreateClipRectText();
            _windowTitleText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
            _windowTitleText.SetFontSize(22);
            _windowTitleText.alignment = TextAnchor.MiddleCenter;
            _windowTitleText.SetOutlineColor(UIGlobal.NORMAL_TEXT_COLOR_BLACK);
            _windowTitleText.SetOutlineEnabled(true);
            // Parenting the title to the window makes it follow the window when ShowPassiveStatus
            // or LocateObjects moves it.
            _windowTitleText.rectTransform.SetParent(_windowImage.GetRectTransform(),false);
            _windowTitleText.SetActive(!_isBlackSmith);

            // Runs last because every row parents itself to the window image's RectTransform.
            InitStatusItems(uiCreator);
        }
        
        private void InitStatusItems(LegacyUICreator uiCreator)
        {
            // (int)StatusType.Max is 7, giving rows for Level through MagicDefense.
            _statusItem = new LegacyUIEquipParameterData[(int)StatusType.Max];
            for(int i = 0; i < _statusItem.Length; i++)
            {
                _statusItem[i] = new LegacyUIEquipParameterData(_message);
                // Init must precede SetType, because SetType writes texts[0], which Init creates.
                _statusItem[i].Init(_windowImage.GetRectTransform(), uiCreator);
                _statusItem[i].SetType((StatusType)i);
            }
            // Starts in the narrow layout with no passive column, then shows the rows with
            // increases visible for every stat except LimitLevel.
            LocateObjects();

            DispBuildStatus();
        }

        /// <summary>
        /// パッシブスキルのステータスのUI生成.
        /// </summary>
        public void CreatePassiveStatus(LegacyUICreator uiCreator)
        {
            Texture texture = (Texture)UIResource.getResource(UIPreset.GetCommonTexture());

            var parent = _windowImage.GetRectTransform();

            // Seven slot rows are created; ShowPassiveStatus clamps the item's slot count to this
            // length.
            _passiveBaseImages = new LegacyUIRawImage[7];
            _passiveBaseTitleImages = new LegacyUIRawImage[7];
            _passiveTypeTexts = new CustomText[7];
            _passiveTypeNames = new CustomText[7];

            // 背景
            for (int i = 0; i < _passiveBaseImages.Length; i++)
            {
                LegacyUIRawImage img = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
                img.SetParent(parent);
                img.SetAnchor(RectTransformAnchor.Center);
                img.SetImage(texture);
                img.SetUVPixel(832, 328, 16, 24);
                img.SetNinePatchBorder(0f, 0f, 8f, 0f);
                img.SetSize(264f, 40f);

                _passiveBaseImages[i] = img;
            }

            // 背景(左側のタイトル)
            for (int i = 0; i < _passiveBaseTitleImages.Length; i++)
            {
                LegacyUIRawImage img = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
                img.SetParent(parent);
                img.SetAnchor(RectTransformAnchor.Center);
                img.SetImage(texture);
                img.SetUVPixel(800, 328, 24, 24);
                img.SetNinePatchBorder(8f, 0f, 8f, 0f);
                img.SetSize(90f, 40f);

                _passiveBaseTitleImages[i] = img;
            }

            // 文字
            Vector2 textSize = new Vector2(88f, 22f);
            for (int i = 0; i < _passiveTypeTexts.Length; i++)
            {
                var t = uiCreator.CreateText();
                t.alignment = TextAnchor.MiddleLeft;
                t.transform.SetParent(parent, false);
                t.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
                t.SetFontSize(22);
                t.rectTransform.sizeDelta = textSize;

                _passiveTypeTexts[i] = t;
            }

            Vector2 anotherTextSize = new Vector2(176f, 22f);
            for (int i = 0; i < _passiveTypeNames.Length; i++)
            {
                var t = uiCreator.CreateText();
                t.alignment = TextAnchor.MiddleLeft;
                t.transform.SetParent(parent, false);
                t.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
                t.SetFontSize(22);
                t.rectTransform.sizeDelta = anotherTextSize;

                _passiveTypeNames[i] = t;
            }

            // 各要素を配置

            for (int i = 0; i < _passiveBaseImages.Length; i++)
            {
                // The title image is 90 wide, so the half width is 45 and the title centre lands
                // at 127 - 45 - 50 = 32.
                Vector2 imageHalfSize = _passiveBaseTitleImages[i].GetSize() * 0.5f;
                // Row i sits at y = 70 - 30i, so row 0 is at 70 and row 6 at -110; the slot label
                // is 4 to the right of the title centre (36) and the name is at x 165.
                _passiveBaseImages[i].SetPosition(X_TARGET_POSITION, i * -30 + 70);
                _passiveBaseTitleImages[i].SetPosition(X_TARGET_POSITION - imageHalfSize.x - 50, i * -30 + 70);
                _passiveTypeTexts[i].rectTransform.anchoredPosition = new Vector2(X_TARGET_POSITION - imageHalfSize.x - 50 + 4, i * -30 + 70);
                _passiveTypeNames[i].rectTransform.anchoredPosition = new Vector2(165f, i * -30 + 70);
            }
        }

        /// <summary>
        /// Requires CreatePassiveStatus first. For example, an item with 3 slots shows rows 0 to 2,
        /// switches to the wide layout and hides rows 3 to 6; a null or empty slot array gives
        /// count 0, the narrow layout and all seven rows hidden.
        /// </summary>
        public void ShowPassiveStatus(UniqueItemData targetItem, ItemBag bag, MasterDatas masterDatas)
        {
            var passive = targetItem.itemSlotDatas;
            int count;

            if (passive != null)
            {
                // Slots beyond the seven rows are ignored; for example, 9 slots show only the
                // first 7.
                count = Mathf.Clamp(passive.Length, 0, _passiveBaseImages.Length);
                for (int i = 0; i < count; i++)
                {
                    var item = passive[i]; // 表示するスロット
                    string skillName; // スキルの名前

                    // A nonzero uniqueId is resolved through the bag to name the equipped skill; a
                    // zero id falls through to the opened flag, which picks one of two fixed
                    // messages.
                    if (item.uniqueId != 0)
                    {
                        var skill = bag.GetItemData(item.uniqueId);
                        skillName = TextUtil.GetCorePassiveName(skill, _message, masterDatas);
                    }
                    else if (item.opened)
                    {
                        skillName = _message.equipSlotMenuMessage.GetMessage(202);
                    }
                    else
                    {
                        skillName = _message.equipSlotMenuMessage.GetMessage(203);
                    }

                    _passiveBaseImages[i].SetActive(true);
                    _passiveBaseTitleImages[i].SetActive(true);
                    // The label is built from a message template with the 1-based slot number
                    // substituted, so slot index 0 is shown as 1.
                    _passiveTypeTexts[i].text = TextUtil.Replace(_message.equipSlotMenuMessage.GetMessage(206), (i + 1).ToString());
                    _passiveTypeTexts[i].SetActive(true);
                    _passiveTypeNames[i].text = skillName;
                    _passiveTypeNames[i].SetActive(true);
                }
            }
            else
            {
                count = 0;
            }

            // In the wide layout, the root and window become 550x260 with the window moved to x
            // -120, and the stat rows move 140 left of the narrow layout to leave room for the
            // passive column.
            if (count > 0)
            {
                // ステータスを表示する
                _rectTransform.sizeDelta = new Vector2(550, 260);
                _windowImage.SetSize(550, 260);
                _windowImage.SetPosition(-120, -55);
                _windowTitleText.rectTransform.anchoredPosition = new Vector2(0, 110);

                for (int i = 0; i < _statusItem.Length; i++)
                {
                    _statusItem[i].SetPos(-140, i * -30 + 30);
                }
            }
            else
            {
                // ステータスを表示しない
                LocateObjects();
            }

            // Hides every row from count upward, so slot rows left visible by an earlier call with
            // more slots are turned off.
            for (int i = count; i < _passiveBaseImages.Length; i++)
            {
                _passiveBaseImages[i].SetActive(false);
                _passiveBaseTitleImages[i].SetActive(false);
                _passiveTypeTexts[i].SetActive(false);
                _passiveTypeNames[i].SetActive(false);
            }
        }

        /// <summary>
        /// DestroyImmediate on the root GameObject also removes every child created under it,
        /// including the window, rows and passive column.
        /// </summary>
        public void Destroy()
        {
            UnityEngine.Object.DestroyImmediate(_gameObject);
        }
                
        public void Update()
        {
        }
        
        /// <summary>
        /// Returns whichever size the last layout set: 290x260 for narrow or 550x260 for wide.
        /// </summary>
        public Vector2 GetSize()
        {
            return _rectTransform.sizeDelta;
        }
        
        public void SetPosition(float x, float y)
        {
            _rectTransform.anchoredPosition = new Vector2(x, y);
        }
        
        /// <summary>
        /// Narrow layout: row i is given x 0 and y 30 - 30i, and SetPos then adds its own fixed
        /// offsets.
        /// </summary>
        private void LocateObjects()
        {
            // ステータスを表示しない.
            _rectTransform.sizeDelta = new Vector2(290, 260);
            _windowImage.SetSize(290, 260);
            _windowImage.GetRectTransform().anchoredPosition = new Vector2(-18, -55);
            _windowTitleText.rectTransform.anchoredPosition = new Vector2(0, 110);

            for (int i = 0; i < _statusItem.Length; i++)
            {
                _statusItem[i].SetPos(0, i * -30 + 30);
            }
        }
        
        public void SetActive(bool b)
        {
            _gameObject.SetActive(b);
        }
        
        public bool IsActive()
        {
            return _gameObject.activeSelf;
        }

        public void SetEnabled(bool b)
        {
        }

        /// <summary>
        /// Forwards with isWeapon true so Level and LimitLevel show numbers; note that
        /// SetBaseStatus takes status before LimitLevel in its parameter list.
        /// </summary>
        public void SetBaseStatusWeapon(int Level, int LimitLevel, CharacterStatusEquipParameter status, string itemName)
        {
            SetBaseStatus(Level, status, LimitLevel, true, itemName);
        }

        /// <summary>
        /// For non-weapons, Level and LimitLevel show a placeholder message instead of numbers.
        /// Each numeric row recompares the new base against its stored after value, so this can run
        /// before or after SetAfterStatus.
        /// </summary>
        public void SetBaseStatus(int Level, CharacterStatusEquipParameter status, int LimitLevel, bool isWeapon, string itemName)
        {
            if (isWeapon) {
                _statusItem[(int)StatusType.Level].SetBaseStatus(Level);
                _statusItem[(int)StatusType.LimitLevel].SetBaseStatus(LimitLevel);
            } else {
                _statusItem[(int)StatusType.Level].SetBaseStatusForNothing();
                _statusItem[(int)StatusType.LimitLevel].SetBaseStatusForNothing();
            }

            _statusItem[(int)StatusType.HitPoint].SetBaseStatus(status.maxHitPoint);
            _statusItem[(int)StatusType.Attack].SetBaseStatus(status.attack);
            _statusItem[(int)StatusType.MagicAttack].SetBaseStatus(status.magicAttack);
            _statusItem[(int)StatusType.Defense].SetBaseStatus(status.defense);
            _statusItem[(int)StatusType.MagicDefense].SetBaseStatus(status.magicDefense);
            _windowTitleText.text = itemName;
        }

        /// <summary>
        /// LimitLevel is not touched here; SetAfterUpperLevel sets its after value separately.
        /// </summary>
        public void SetAfterStatus(int Level, CharacterStatusEquipParameter status)
        {
            _statusItem[(int)StatusType.Level].SetAfterStatus(Level);
            _statusItem[(int)StatusType.HitPoint].SetAfterStatus(status.maxHitPoint);
            _statusItem[(int)StatusType.Attack].SetAfterStatus(status.attack);
            _statusItem[(int)StatusType.MagicAttack].SetAfterStatus(status.magicAttack);
            _statusItem[(int)StatusType.Defense].SetAfterStatus(status.defense);
            _statusItem[(int)StatusType.MagicDefense].SetAfterStatus(status.magicDefense);
        }
        
        public void SetBaseUpperLevel(int level)
        {
            _statusItem[(int)StatusType.LimitLevel].SetBaseStatus(level);
        }

        public void SetAfterUpperLevel(int level)
        {
            _statusItem[(int)StatusType.LimitLevel].SetAfterStatus(level);
        }

        /// <summary>
        /// SetActive(true) runs first and ViewEnhancedParam second, so the explicit per-stat choice
        /// of increase visibility wins over what SetActive decided.
        /// </summary>
        public void DispBuildStatus()
        {
            for(int i = 0; i < _statusItem.Length; i++)
            {
                _statusItem[i].SetActive(true);
            }
            _statusItem[(int)StatusType.Level].ViewEnhancedParam(true);
            _statusItem[(int)StatusType.LimitLevel].ViewEnhancedParam(false);
            _statusItem[(int)StatusType.HitPoint].ViewEnhancedParam(true);
            _statusItem[(int)StatusType.Attack].ViewEnhancedParam(true);
            _statusItem[(int)StatusType.MagicAttack].ViewEnhancedParam(true);
            _statusItem[(int)StatusType.Defense].ViewEnhancedParam(true);
            _statusItem[(int)StatusType.MagicDefense].ViewEnhancedParam(true);
        }
        
        /// <summary>
        /// The reverse of DispBuildStatus: only the LimitLevel row keeps its increase text enabled.
        /// </summary>
        public void DispLimitBreakStatus()
        {
            for(int i = 0; i < _statusItem.Length; i++)
            {
                _statusItem[i].SetActive(true);
            }
            _statusItem[(int)StatusType.Level].ViewEnhancedParam(false);
            _statusItem[(int)StatusType.LimitLevel].ViewEnhancedParam(true);
            _statusItem[(int)StatusType.HitPoint].ViewEnhancedParam(false);
            _statusItem[(int)StatusType.Attack].ViewEnhancedParam(false);
            _statusItem[(int)StatusType.MagicAttack].ViewEnhancedParam(false);
            _statusItem[(int)StatusType.Defense].ViewEnhancedParam(false);
            _statusItem[(int)StatusType.MagicDefense].ViewEnhancedParam(false);
        }
        
        /// <summary>
        /// Setting every after value to 0 hides the increase on any row whose base is 0 or more,
        /// since those rows no longer compare as base &lt; after.
        /// </summary>
        public void ClearAfterStatus()
        {
            for (int i = 0; i < _statusItem.Length; i++)
            {
                _statusItem[i].SetAfterStatus(0);
            }
        }
    }

    /// <summary>
    /// One stat row: texts[0] is the label, texts[1] the base value and texts[4] the blue increase
    /// text, laid over a background bar and a title bar.
    /// </summary>
    public class LegacyUIEquipParameterData
    {
        private FieldMessageResource _message;

        public LegacyUIEquipParameter.StatusType _statusType = LegacyUIEquipParameter.StatusType.Level;
        public bool isChangeStatus = false;

        public string title;

        public LegacyUIRawImage arrow;
        private LegacyUIRawImage _BaseImage;
        private LegacyUIRawImage _BaseTitleImage;
        /// <summary>
        /// Base and after values both start at 0, and each setter compares them to decide whether
        /// the increase text appears.
        /// </summary>
        public int _baseValue = 0;
        public int _afterValue = 0;
        public CustomText[] texts = new CustomText[5];

        public int _posX = 0;
        public int _posY = 0;

        public LegacyUIEquipParameterData(FieldMessageResource message)
        {
            _message = message;
        }

        /// <summary>
        /// Adds a fixed (40, 45) offset. For example, narrow row 0 gets SetPos(0, 30), giving (40,
        /// 75); the label and title bar land at (-70, 70), the value at (20, 70), the bar at (12,
        /// 70) and the increase at (70, 70).
        /// </summary>
        public void SetPos (int x,int y)
        {
            x += 40;
            y += 45;
            _posX = x;
            _posY = y;
            texts[0].rectTransform.anchoredPosition = new Vector2(x - 110, y - 5);
            texts[1].rectTransform.anchoredPosition = new Vector2(x - 20, y - 5);
            texts[4].rectTransform.anchoredPosition = new Vector2(x + 30, y - 5);
            _BaseImage.SetPosition(x - 28, y - 5);
            _BaseTitleImage.SetPosition(x - 110, y - 5);
        }

        public void Init(Transform transform, LegacyUICreator uiCreator)
        {
            var texture = (Texture)UIResource.getResource(UIResource.NUM.LOGO_RES_START);

            _BaseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
            _BaseImage.SetParent(transform);
            _BaseImage.SetAnchor(RectTransformAnchor.Center);
            _BaseImage.SetImage(texture);
            _BaseImage.SetUVPixel(832, 328, 16, 24);
            _BaseImage.SetNinePatchBorder(0f, 0f, 8f, 0f);
            _BaseImage.SetSize(200f, 40f);

            _BaseTitleImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatchClipRect, uiCreator);
            _BaseTitleImage.SetParent(transform);
            _BaseTitleImage.SetAnchor(RectTransformAnchor.Center);
            _BaseTitleImage.SetImage(texture);
            _BaseTitleImage.SetUVPixel(800, 328, 24, 24);
            _BaseTitleImage.SetNinePatchBorder(8f, 0f, 8f, 0f);
            _BaseTitleImage.SetSize(90f, 40f);

            // All five texts share this size and centred alignment, so their anchored positions
            // set their centres.
            Vector2 _size = new Vector2(286f, 66f);

            for (int i = 0; i < texts.Length; i++)
            {
                texts[i] = uiCreator.CreateClipRectText();
                texts[i].alignment = TextAnchor.MiddleCenter;
                texts[i].transform.SetParent(transform, false);
                texts[i].color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
                texts[i].SetFontSize(22);
                texts[i].rectTransform.sizeDelta = _size;
            }

            // The increase text is drawn blue with a grey outline to set it apart from the white
            // value.
            texts[4].color = new Color(0.3529412f, 0.61960787f, 1f);	// ステータス増加分の色
            texts[4].SetOutlineEnabled(true);
            texts[4].SetOutlineColor(new Color(0.3f, 0.3f, 0.3f));
        }

        /// <summary>
        /// Stores the type for later comparisons and sets the label from a message chosen by type;
        /// Max has no case, so the label is left unchanged.
        /// </summary>
        public void SetType(LegacyUIEquipParameter.StatusType statusType)
        {
            _statusType = statusType;
            switch (statusType)
            {
                case LegacyUIEquipParameter.StatusType.Level:
                    texts[0].text = _message.blacksmithMessage.GetMessage(13);
                    break;

                case LegacyUIEquipParameter.StatusType.LimitLevel:
                    texts[0].text = _message.blacksmithMessage.GetMessage(14);
                    break;

                case LegacyUIEquipParameter.StatusType.HitPoint:
                    texts[0].text = _message.blacksmithMessage.GetMessage(15);
                    break;

                case LegacyUIEquipParameter.StatusType.Attack:
                    texts[0].text = _message.blacksmithMessage.GetMessage(16);
                    break;

                case LegacyUIEquipParameter.StatusType.MagicAttack:
                    texts[0].text = _message.blacksmithMessage.GetMessage(32);
                    break;

                case LegacyUIEquipParameter.StatusType.Defense:
                    texts[0].text = _message.blacksmithMessage.GetMessage(17);
                    break;

                case LegacyUIEquipParameter.StatusType.MagicDefense:
                    texts[0].text = _message.blacksmithMessage.GetMessage(33);
                    break;
            }
        }
        /// <summary>
        /// For example, a base of 10 with a stored after value of 15 fills the increase text with
        /// 5. LimitLevel rows never show an increase from this path, and a base at or above the
        /// after value hides it.
        /// </summary>
        public void SetBaseStatus(int baseValue)
        {
            _baseValue = baseValue;
            texts[1].text = baseValue.ToString();
            if (baseValue < _afterValue) {
                texts[2].enabled = true;
                if (_statusType != LegacyUIEquipParameter.StatusType.LimitLevel) {
                    texts[4].text = TextUtil.Replace(_message.blacksmithMessage.GetMessage(12), (_afterValue - baseValue).ToString());
                    texts[4].enabled = true;
                }
            } else {
                texts[4].enabled = false;
            }
        }

        /// <summary>
        /// Only the shown value changes; _baseValue keeps its earlier number, so later comparisons
        /// still use that number.
        /// </summary>
        public void SetBaseStatusForNothing()
        {
            texts[1].text = _message.blacksmithMessage.GetMessage(34);
        }

        /// <summary>
        /// Adds to the stored base and re-evaluates the increase in the same way as SetBaseStatus,
        /// but without enabling texts[2].
        /// </summary>
        public void AddBaseStatus(int addValue)
        {
            _baseValue = _baseValue + addValue;
            texts[1].text = _baseValue.ToString();
            if (_baseValue < _afterValue)
            {
                if (_statusType != LegacyUIEquipParameter.StatusType.LimitLevel)
                {
                    texts[4].text = TextUtil.Replace(_message.blacksmithMessage.GetMessage(12), (_afterValue - _baseValue).ToString());
                    texts[4].enabled = true;
                }
            }
            else
            {
                texts[4].enabled = false;
            }
        }

        /// <summary>
        /// Unlike SetBaseStatus, there is no LimitLevel exception here, so SetAfterUpperLevel can
        /// show a LimitLevel increase. For example, a base of 20 and an after value of 25 shows 5.
        /// </summary>
        public void SetAfterStatus(int afterValue)
        {
            _afterValue = afterValue;
            if (_baseValue < afterValue) {
                texts[4].text = TextUtil.Replace(_message.blacksmithMessage.GetMessage(12), (_afterValue - _baseValue).ToString());
                texts[4].enabled = true;
            } else {
                texts[4].enabled = false;
            }
        }

        /// <summary>
        /// Hiding disables all five texts. Showing enables all five only when base &lt; after, and
        /// still turns off the LimitLevel increase; otherwise only the label and value are enabled,
        /// and the other texts keep their current state.
        /// </summary>
        public void SetActive(bool isActive)
        {
            if (isActive == false)
            {
                for (int i = 0; i < texts.Length; i++)
                {
                    texts[i].enabled = isActive;
                }
            }
            else
            {
                if (_baseValue < _afterValue)
                {
                    for (int i = 0; i < texts.Length; i++)
                    {
                        texts[i].enabled = isActive;
                    }
                    if (_statusType == LegacyUIEquipParameter.StatusType.LimitLevel)
                    {
                        texts[4].enabled = false;
                    }
                }
                else
                {
                    texts[0].enabled = isActive;
                    texts[1].enabled = isActive;
                }
            }
        }

        /// <summary>
        /// Sets the increase text directly without comparing base and after values.
        /// </summary>
        public void ViewEnhancedParam(bool view)
        {
            texts[4].enabled = view;
        }
    }

    /// <summary>
    /// Pairs one panel with a toggle button and animates both sliding and scaling in or out.
    /// </summary>
    public class LegacyUIEquipParameterView
    {
        private LegacyUIEquipParameter _uiEquipStatus;
        private LegacyUIRawImageButton _openCloseButton;
        /// <summary>
        /// Tracks the panel's active state toggled by the button, separate from the animation
        /// target in _animOpenStatus.
        /// </summary>
        bool isOpen = true;
        private bool _animOpenStatus;
        /// <summary>
        /// Animation progress from 0 to 1, also used directly as the x and y scale of the panel and
        /// the button.
        /// </summary>
        private float _animStatusScale;

        public LegacyUIEquipParameterView()
        {
        }

        public void Close()
        {
            _animOpenStatus = false;
        }

        /// <summary>
        /// Requires Init first. The level comes from the item's buildup, the cap from rarity data
        /// with overLimit applied, and weapon status from a nonzero equipMaxstateId; base values
        /// are filled before the slot column.
        /// </summary>
        public void Open(UIItemListData itemData, ItemBag bag, MasterDatas masterDatas)
        {
            _animOpenStatus = true;
            var rarityData = masterDatas.masterRarityBaseData.GetById(itemData.masterData.rareRank);
            var isWeapon = (itemData.masterData.equipMaxstateId != 0);
            _uiEquipStatus.SetBaseStatus(itemData.uniqueData.buildup, CharacterStatusUtil.GetEquipLevelupState(itemData.uniqueData, masterDatas), rarityData.GetItemLevelMax(itemData.uniqueData.overLimit), isWeapon, itemData.masterData.name);
            _uiEquipStatus.ShowPassiveStatus(itemData.uniqueData, bag, masterDatas);
        }
        /// <summary>
        /// The null checks and resets make a second call do nothing.
        /// </summary>
        public void Release()
        {
            if (_uiEquipStatus != null)
            {
                _uiEquipStatus.Destroy();
                _uiEquipStatus = null;
            }
            if (_openCloseButton != null)
            {
                _openCloseButton.Destroy();
                _openCloseButton = null;
            }
        }

        /// <summary>
        /// The panel is built outside blacksmith mode with its passive column, and both the panel
        /// and the button start at scale 0, so they stay invisible until UpdateAnimation grows
        /// them.
        /// </summary>
        public void Init(UICanvas _uiCanvas, FieldMessageResource _message, LegacyUICreator uiCreator)
        {
            _uiEquipStatus = new LegacyUIEquipParameter(_uiCanvas.canvasTransform, _message, false, uiCreator);
            _uiEquipStatus.CreatePassiveStatus(uiCreator);
            _uiEquipStatus.SetPosition(-260, -280);
            _uiEquipStatus._rectTransform.localScale = new Vector3(0, 0, 0);
            Texture texture = (Texture)UIResource.getResource(UIPreset.GetCommonTexture());

            //開閉ボタン
            _openCloseButton = new LegacyUIRawImageButton(uiCreator);
            _openCloseButton.SetParent(_uiCanvas.canvasTransform);
            _openCloseButton.SetAnchor(RectTransformAnchor.TopRight);
            _openCloseButton.baseImage.SetImage(texture);
            _openCloseButton.baseImage.SetUVPixel(880, 400, 72, 72);
            _openCloseButton.SetSize(72, 72);
            _openCloseButton.SetPosition(-50, -170);
            _openCloseButton.GetTransform().localScale = new Vector3(0, 0, 0);
        }

        /// <summary>
        /// Call each frame. Progress moves by deltaTime × 3 toward the target and is clamped to the
        /// range 0 to 1; at 60 fps that is about 0.05 per frame, or roughly 20 frames for a full
        /// transition.
        /// </summary>
        public void UpdateAnimation()
        {
            if (_animOpenStatus)
            {
                _animStatusScale += Time.deltaTime * 3;
                if (_animStatusScale >= 1.0f)
                {
                    _animStatusScale = 1.0f;
                }
            }
            else
            {
                _animStatusScale -= Time.deltaTime * 3;
                if (_animStatusScale <= 0.0f)
                {
                    _animStatusScale = 0.0f;
                }
            }

            // reverseScale is the offset weight used for sliding. In landscape, a weight of 0 puts
            // the panel at x -160 - rightX and a weight of 1 puts it at -460 - rightX. In
            // portrait, the slide of up to 300 is applied vertically instead.
            float reverseScale = MathHelper.Lerp(1.0f, 0.0f, EaseHelper.BackEaseOut(_animStatusScale));
                    // Subtracting the screen's right and top coordinates keeps the positions
                    // measured from those screen edges.
                    float screenRightX = UIGlobal.uiScreen.coords.getRightX();
                    float screenTopY = UIGlobal.uiScreen.coords.getTopY();
            if (UIGlobal.uiScreen.getLandScapeFlag())
            {
                _uiEquipStatus.SetPosition(-260 - ((reverseScale * 300) - 100)- screenRightX, -280 - screenTopY);
                _openCloseButton.SetPosition(-50 - (reverseScale * 300) - screenRightX, -170 - screenTopY);
            }
            else
            {
                _uiEquipStatus.SetPosition(-160- screenRightX, -280 - (reverseScale * 300) - screenTopY);
                _openCloseButton.SetPosition(-50- screenRightX, -170 - (reverseScale * 300) - screenTopY);
                    }
            _uiEquipStatus._rectTransform.localScale = new Vector3(_animStatusScale, _animStatusScale, 1);
            _openCloseButton.GetTransform().localScale = new Vector3(_animStatusScale, _animStatusScale, 1);

            // Each push plays a sound effect and flips the panel's active state; the button itself
            // stays visible.
            if (_openCloseButton.GetPushedFlag())
            {
                SoundManager.PlaySE(1004);
                isOpen = !isOpen;
                _uiEquipStatus.SetActive(isOpen);
            }
        }
    }
}
