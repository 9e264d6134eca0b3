/*
 * Builds and refreshes one entry of the battle HUD's buff list: a 32 by 32 icon cropped from a
 * sprite sheet, a name text, and a number showing remaining seconds or remaining uses. An entry
 * gets its three child objects in one of two ways. CreateObjects builds them under the
 * rectTransform made by the parent-taking constructor, and Duplicate adopts an existing copy and
 * finds the children by sibling index. SetBuff then maps the buff's effect type and the sign of
 * its value to an icon type and a message id through the two switch tables, caching type and value
 * so the name is re-fetched only when they change. UpdateBuff re-applies the stored data so later
 * changes to that same buff show up.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Briletro{
    /// <summary>
    ///戦闘HUD：バフアイテムの表示パーツ
    /// </summary>
    public class LegacyUIBattleBuff : LegacyUITableViewItemBase {
        /// <summary>
        /// Footprint handed to SetSize once CreateObjects has built every child; the icon, number
        /// and text offsets there are measured from the upper-left corner of this 160 by 40 area.
        /// </summary>
        public const int Width  = 160;
        public const int Height = 40;

        /// <summary>
        /// Message source read by GetBuffName; set by both constructors and never replaced
        /// afterward, so it must be non-null before the first SetBuff.
        /// </summary>
        private FieldMessageResource        _message;
        /// <summary>
        /// The three child references stay null until CreateObjects or Duplicate assigns them, and
        /// SetBuff uses all three, so one of those methods must run first.
        /// </summary>
        private LegacyUIRawImage            _iconImage;
        private CustomText                  _nameText;
        private NumberRawImage              _timeImage;

        /// <summary>
        /// Icon type last computed by GetBuffType; SetBuffValue turns its integer value into
        /// sprite-sheet coordinates, so it has to be assigned before SetBuffValue runs, which the
        /// null check in SetBuff ensures on first use.
        /// </summary>
        private UIBattleBuffIconType        _buffType;
        /// <summary>
        /// Last data passed to SetBuff. Null means nothing has been shown yet, which forces the
        /// name and icon type to be computed on the next SetBuff and makes UpdateBuff do nothing.
        /// </summary>
        private UIBattleBuffData            _buffData;
        /// <summary>
        /// Snapshot of type and value from the last SetBuff. The incoming data is compared with
        /// these copies rather than with _buffData because UpdateBuff passes the same object back,
        /// so only the snapshot can reveal that the type or value changed in the meantime.
        /// </summary>
        private ParameterEffectType         _effectType;
        private int                         _effectValue;

        /// <summary>
        /// 初期化
        /// </summary>
        public LegacyUIBattleBuff( FieldMessageResource message ) {
            // Passes no parent to the base and builds no children; Duplicate is the method that
            // later assigns gameObject, rectTransform and the child references for an entry made
            // this way.
            _message = message;
        }
        /// <summary>
        /// 初期化＆オブジェクト作成
        /// </summary>
        /// <param name="parent">生成して親に設定する親</param>
        /// <param name="message">メッセージリソース</param>
        public LegacyUIBattleBuff( RectTransform parent, FieldMessageResource message ) : base(parent) {
            // The base constructor receives the parent, so rectTransform exists by the time it is
            // anchored below and by the time CreateObjects parents children to it.
            _message = message;
            // Upper-left anchoring makes any position later given to this entry measure from the
            // parent's top-left corner, matching the upper-left layout the children use.
            rectTransform.SetAnchor( RectTransformAnchor.UpperLeft );
        }

        /// <summary>
        /// GameObject作成
        /// </summary>
        public void CreateObjects( LegacyUICreator uiCreator ) {
            // Both textures are fetched on every CreateObjects call; the icon texture is a sheet
            // that SetBuffValue later crops with SetUVPixel, and the number texture supplies the
            // digit cells whose row SetBaseUV selects.
            Object iconResource  = UIResource.getResource( UIResource.NUM.LOGO_BISHAMON );
            Object numberResource= UIResource.getResource( UIResource.NUM.TITLE_ILLUST );

            // アイコン
            _iconImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.ClipRect, uiCreator);
            // Children are parented in the order icon, number, name; SetParent appends each as the
            // last child, and Duplicate relies on exactly this order when it reads child indexes
            // 0, 1 and 2 on a copy.
            _iconImage.SetParent(rectTransform);
            _iconImage.SetAnchor( RectTransformAnchor.UpperLeft );
            _iconImage.SetImage( iconResource );
            // SetBuffValue later fixes the icon at 32 by 32, so a position of (16, -16) from the
            // upper-left anchor places it flush in the corner when its pivot is centred.
            _iconImage.SetPosition( 16.0f, -16.0f );

            //秒数
            _timeImage = uiCreator.CreateNumberClipRectRawImage();
            // Passing false keeps the number's local layout instead of preserving its world
            // position, so the anchor and offsets set next apply as written.
            _timeImage.rectTransform.SetParent(rectTransform, false);
            _timeImage.rectTransform.SetAnchor(RectTransformAnchor.Right);

            // The as-cast yields null if the resource is not a Texture2D; the texture is assigned
            // before the material call on the next line because that call is handed this same
            // texture.
            _timeImage.texture = numberResource as Texture2D;
            UIResource.setGraphicAlphaSplitMaterial( _timeImage.texture, true, _timeImage );
            // Base UV (0, 416) is the same row SetBuffValue picks for amounts of 10 or less, so a
            // fresh entry starts in that tier; the size is written as 16-0 by 32-16, one 16 by 16
            // digit cell.
            _timeImage.SetBaseUV( new Vector2(0.0f, 416.0f) );
            _timeImage.SetBaseSize( new Vector2(16.0f-0.0f, 32.0f-16.0f));
            // Eight digits of room, with the right-side number anchor chosen on the next line.
            _timeImage.SetDigit(8);
            _timeImage.SetAnchor(NumberRawImageAnchor.Right);
            // The box is 64 by 16 before scaling; the anchored position below is derived from this
            // width, so changing it moves the number as well.
            _timeImage.rectTransform.sizeDelta = new Vector2(64.0f, 16.0f);
            // Worked through: sizeDelta.x is 64, so x = -(64 * 0.5 + 14) = -46, putting the box
            // centre 46 left of the right-side anchor and, before scaling, its right edge 14
            // inside; y = -30 drops it toward the entry's lower half.
            _timeImage.rectTransform.anchoredPosition = new Vector2( -(_timeImage.rectTransform.sizeDelta.x * 0.5f + 14.0f), -30);
            // A 1.5 scale enlarges the 64 by 16 box to a visual 96 by 24 around its pivot, so the
            // 14-unit inset above shrinks once scaling is applied.
            _timeImage.rectTransform.localScale = new Vector3(1.5f, 1.5f, 1.0f);
            // Initial number shown until the first SetBuff replaces it through SetBuffValue.
            _timeImage.SetValue( 1234 );

            //名前
            _nameText = uiCreator.CreateClipRectText();
            _nameText.rectTransform.SetAnchor(RectTransformAnchor.UpperLeft);
            // Upper-left alignment lets the text start at the box's left edge, next to the icon,
            // whatever its length.
            _nameText.alignment = TextAnchor.UpperLeft;
            // As with the number, false keeps the local layout set on this text instead of its
            // world position.
            _nameText.transform.SetParent(rectTransform, false);
            _nameText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
            _nameText.SetFontSize( 15 );
            // A 264 by 22 box at font size 15 holds the single-line buff name.
            var textSize = new Vector2( 264, 22 );
            _nameText.rectTransform.sizeDelta = textSize;
            // Adding half of the reported width and height moves the box so its top-left corner,
            // rather than its centre, sits at (32, -2): right of the 32-wide icon and 2 below the
            // top, given a centred pivot. If GetWidth reports the 264 set above, x = 32 + 132 =
            // 164.
            _nameText.rectTransform.anchoredPosition = new Vector2( 32.0f + _nameText.GetWidth() * 0.5f, -(2.0f + _nameText.GetHeight() * 0.5f) );



            //生成里側で呼びましょう！
            SetSize( LegacyUIBattleBuff.Width, LegacyUIBattleBuff.Height );
        }

        /// <summary>
        /// Duplicateによる複製作成.
        /// </summary>
        /// <param name="parent">複製物の親</param>
        /// <param name="res">複製元オブジェクト</param>
        public void Duplicate(RectTransform parent, GameObject res) {
            // Adopts a copy supplied by the caller instead of building children; _buffData stays
            // as it was, so on a new entry it is null and the first SetBuff computes the name and
            // icon type.
            _parent             = parent;
            gameObject          = res;
            // The root RectTransform is taken from the copy itself, so the copy must carry one;
            // GetComponent returns null otherwise and the SetParent call below would fail.
            rectTransform       = res.GetComponent<RectTransform>();
            // false keeps the copy's local layout under the new parent, the same choice
            // CreateObjects makes for its children.
            rectTransform.SetParent(parent,false);

            // Indexes 0, 1 and 2 must match the creation order in CreateObjects (icon, number,
            // name); if either side is reordered, GetComponent finds no matching component on the
            // wrong child and returns null.
            int index = 0;
            Transform root = res.transform;
            // The icon is wrapped in a new LegacyUIRawImage around the existing RawImage, while
            // the number and text components are used directly as found.
            _iconImage      = new LegacyUIRawImage( root.GetChild(index++).GetComponent<RawImage>());
            _timeImage      = root.GetChild(index++).GetComponent<NumberRawImage>();
            _nameText       = root.GetChild(index++).GetComponent<CustomText>();
        }

        public RectTransform GetTransform() {
            return this.rectTransform;
        }

        public override void SetSize(float _width, float _height) {
            base.SetSize( _width, _height );
        }

        /// <summary>
        /// Shows one buff. The name and icon type are recomputed only on the first call or when
        /// type or value differs from the last call; the counter and icon crop are rewritten every
        /// time; then the data and its type and value are recorded for the next comparison.
        /// itemData and its buff must be non-null, and the children must already exist.
        /// </summary>
        public void SetBuff(UIBattleBuffData itemData) {
            // Example: an AddAttack buff whose value goes from 5 to -5 fails the value check, so
            // the icon type switches from AttackUp to AttackDown and the name id from 3703 to
            // 3704.
            if( null == _buffData || _effectType != itemData.buff.type || _effectValue != itemData.buff.value) {
                // Assigned before SetBuffValue below, which reads _buffType to crop the icon.
                _buffType = GetBuffType(itemData.buff.type, itemData.buff.value);
                _nameText.text = GetBuffName(itemData.buff.type, itemData.buff.value);
            }
            

            // Time-based buffs show remaining seconds rounded up, so 2.1 shows 3 and any positive
            // fraction under 1 shows 1 rather than 0; every other remove type shows the remaining
            // count instead.
            if( BattleStatusEffectRemoveType.Time == itemData.buff.removeType) {
                SetBuffValue(Mathf.CeilToInt(itemData.buff.time));
            }else {
                SetBuffValue(itemData.buff.count);
            }
            
            // Recorded only after display, so the comparison at the top always sees the previous
            // call's type and value.
            _buffData = itemData;
            // Copied from the stored data rather than from the parameters again; both refer to the
            // same buff here, so the values match.
            _effectType = _buffData.buff.type;
            _effectValue = _buffData.buff.value;
        }

        /// <summary>
        /// Re-applies the stored data. Because the same object is passed, SetBuff only notices type
        /// or value changes made to that buff since the last call, and it always rewrites the
        /// counter and icon.
        /// </summary>
        public void UpdateBuff() {
            // Before the first SetBuff there is nothing to refresh, and the null check turns the
            // call into a no-op.
            if(null != _buffData) {
                SetBuff(_buffData);
            }
        }

        //----Private-----
        private void SetBuffValue(int buffTime) {
            // The icon sheet is read as a grid of 32 by 32 cells, 16 per row, starting at pixel
            // row 336: the enum's integer value picks the column (value % 16) and the row (value /
            // 16). Example: value 20 gives uvX = 4 * 32 = 128 and uvY = 336 + 1 * 32 = 368.
            int uvX     = ((int)_buffType % 16) * 32;
            int uvY     = 336 + ((int)_buffType / 16) * 32;
            
            // Picks one of three digit rows in the number texture from the amount: above 30 uses
            // row 384, 11 to 30 uses 400, and 10 or less, including 0 and negatives, uses 416.
            // Example: 30 is not above 30 but is above 10, so it takes 400.
            if(30 < buffTime) {
                _timeImage.SetBaseUV(new Vector2(0.0f, 384.0f));
            }else if(10 < buffTime) {
                _timeImage.SetBaseUV(new Vector2(0.0f, 400.0f));
            }else {
                _timeImage.SetBaseUV(new Vector2(0.0f, 416.0f));
            }
            // The amount is written on every call, so the displayed number follows the time or
            // count passed in even when the name was not recomputed.
            _timeImage.SetValue(buffTime);

            //アイコン指定
            _iconImage.SetUVPixel(uvX, uvY, 32, 32);
            // The size is reapplied on every call, so the icon ends up 32 by 32 whether the entry
            // came from CreateObjects or Duplicate.
            _iconImage.SetSize( 32.0f, 32.0f );
        }

        /// <summary>
        /// Maps an effect type, and for graded stats the sign of effectValue, to a message id, then
        /// returns that message's text. Most groups take the first id of a pair when effectValue is
        /// 0 or more and the second when it is negative; CastTime and CoolDown test 0 &gt;=
        /// instead. Types no case lists keep id 0, which is passed to GetMessage unchanged.
        /// </summary>
        private string GetBuffName( ParameterEffectType type, int effectValue ) {
            int id = 0;
            switch( type ) {
                case ParameterEffectType.HpRecoveryTimeOn:
                case ParameterEffectType.HpRecoveryCountOn:
                case ParameterEffectType.AddHitPointCountOn:
                case ParameterEffectType.RateHitPointCountOn:
                case ParameterEffectType.IntervalHpCureAmountTimeOn:
                case ParameterEffectType.IntervalHpCurePeriodTimeOn:
                case ParameterEffectType.IntervalHpCureTimeOn:
                case ParameterEffectType.IntervalHpCureAmountCountOn:
                case ParameterEffectType.IntervalHpCurePeriodCountOn:
                case ParameterEffectType.IntervalHpCureCountOn:
                case ParameterEffectType.DamageOfTimeTimeOn:
                case ParameterEffectType.DamageOfTimeCountOn:
                case ParameterEffectType.AddHitPoint:
                case ParameterEffectType.RateHitPoint:
                    // Zero takes the first branch: value 0 gives 3701, value -1 gives 3702; the HP
                    // recovery, interval cure and damage-over-time kinds all share this one pair.
                    if(0 <= effectValue) {
                        id = 3701;
                    }else {
                        id = 3702;
                    }
                    break;

                // UseHP and ReactionHP get a fixed id whatever the sign of effectValue.
                case ParameterEffectType.UseHPTimeOn:
                case ParameterEffectType.UseHPCountOn:
                    id = 3781;
                    break;

                case ParameterEffectType.ReactionHPTimeOn:
                case ParameterEffectType.ReactionHPCountOn:
                    id = 3782;
                    break;

                // Flat and rate variants, timed or counted, of the same stat share one id pair, so
                // the name never says which kind of modifier applied.
                case ParameterEffectType.AddAttackCountOn:
                case ParameterEffectType.RateAttackCountOn:
                case ParameterEffectType.AddAttack:
                case ParameterEffectType.RateAttack:
                    if(0 <= effectValue) {
                        id = 3703;
                    }else {
                        id = 3704;
                    }
                    break;
                case ParameterEffectType.AddDefenseCountOn:
                case ParameterEffectType.RateDefenseCountOn:
                case ParameterEffectType.AddDefense:
                case ParameterEffectType.RateDefense:
                    if(0 <= effectValue) {
                        id = 3705;
                    }else {
                        id = 3706;
                    }
                    break;
                case ParameterEffectType.AddMagicAttackCountOn:
                case ParameterEffectType.RateMagicAttackCountOn:
                case ParameterEffectType.AddMagicAttack:
                case ParameterEffectType.RateMagicAttack:
                    if(0 <= effectValue) {
                        id = 3707;
                    }else {
                        id = 3708;
                    }
                    break;
                case ParameterEffectType.AddMagicDefenseCountOn:
                case ParameterEffectType.RateMagicDefenseCountOn:
                case ParameterEffectType.AddMagicDefense:
                case ParameterEffectType.RateMagicDefense:
                    if(0 <= effectValue) {
                        id = 3709;
                    }else {
                        id = 3710;
                    }
                    break;
                case ParameterEffectType.AddDamageLimitCountOn:
                case ParameterEffectType.AddDamageLimit:
                    if(0 <= effectValue) {
                        id = 3711;
                    }else {
                        id = 3712;
                    }
                    break;
                case ParameterEffectType.AddNumberOfAttackLimitCountOn:
                case ParameterEffectType.AddNumberOfAttackLimit:
                    if(0 <= effectValue) {
                        id = 3713;
                    }else {
                        id = 3714;
                    }
                    break;
                case ParameterEffectType.AddNumberOfAttackCountOn:
                case ParameterEffectType.AddNumberOfAttack:
                    if(0 <= effectValue) {
                        id = 3715;
                    }else {
                        id = 3716;
                    }
                    break;
                // Each element has its own attack pair; the ids are not assigned in the order the
                // cases are listed, so each case must be read on its own rather than inferred from
                // its neighbours.
                case ParameterEffectType.AddFireAttackCountOn:      // Fire
                case ParameterEffectType.RateFireAttackCountOn:
                case ParameterEffectType.AddFireAttack:
                case ParameterEffectType.RateFireAttack:
                    if(0 <= effectValue) {
                        id = 3717;
                    }else {
                        id = 3718;
                    }
                    break;
                case ParameterEffectType.AddWaterAttackCountOn:     // Water
                case ParameterEffectType.RateWaterAttackCountOn:
                case ParameterEffectType.AddWaterAttack:
                case ParameterEffectType.RateWaterAttack:
                    if(0 <= effectValue) {
                        id = 3719;
                    }else {
                        id = 3720;
                    }
                    break;
                case ParameterEffectType.AddWindAttackCountOn:      // Wind
                case ParameterEffectType.RateWindAttackCountOn:
                case ParameterEffectType.AddWindAttack:
                case ParameterEffectType.RateWindAttack:
                    if(0 <= effectValue) {
                        id = 3723;
                    }else {
                        id = 3724;
                    }
                    break;
                case ParameterEffectType.AddEarthAttackCountOn:     // Earth
                case ParameterEffectType.RateEarthAttackCountOn:
                case ParameterEffectType.AddEarthAttack:
                case ParameterEffectType.RateEarthAttack:
                    if(0 <= effectValue) {
                        id = 3721;
                    }else {
                        id = 3722;
                    }
                    break;
                case ParameterEffectType.AddEtherAttackCountOn:     // Ether
                case ParameterEffectType.RateEtherAttackCountOn:
                case ParameterEffectType.AddEtherAttack:
                case ParameterEffectType.RateEtherAttack:
                    if(0 <= effectValue) {
                        id = 3725;
                    }else {
                        id = 3726;
                    }
                    break;
                case ParameterEffectType.AddPrimaMateriaAttackCountOn: // PrimaMateria
                case ParameterEffectType.RatePrimaMateriaAttackCountOn:
                case ParameterEffectType.AddPrimaMateriaAttack:
                case ParameterEffectType.RatePrimaMateriaAttack:
                    if(0 <= effectValue) {
                        id = 3727;
                    }else {
                        id = 3728;
                    }
                    break;
                case ParameterEffectType.CriticalEffectTimeOn:
                case ParameterEffectType.CriticalEffectCountOn:
                    if(0 <= effectValue) {
                        id = 3729;
                    }else {
                        id = 3730;
                    }
                    break;
                // CriticalTime has an id pair separate from CriticalEffect here, while GetBuffType
                // maps both to the same CriticalUp and CriticalDown icons.
                case ParameterEffectType.CriticalTimeTimeOn:
                case ParameterEffectType.CriticalTimeCountOn:
                    if(0 <= effectValue) {
                        id = 3731;
                    }else {
                        id = 3732;
                    }
                    break;
                // Elemental defense pairs follow the same flat, rate and counted grouping as the
                // attack pairs above.
                case ParameterEffectType.AddFireDefenseCountOn:     // Fire
                case ParameterEffectType.RateFireDefenseCountOn:
                case ParameterEffectType.AddFireDefense:
                case ParameterEffectType.RateFireDefense:
                    if(0 <= effectValue) {
                        id = 3735;
                    }else {
                        id = 3736;
                    }
                    break;
                case ParameterEffectType.AddWaterDefenseCountOn:    // Water
                case ParameterEffectType.RateWaterDefenseCountOn:
                case ParameterEffectType.AddWaterDefense:
                case ParameterEffectType.RateWaterDefense:
                    if(0 <= effectValue) {
                        id = 3737;
                    }else {
                        id = 3738;
                    }
                    break;
                case ParameterEffectType.AddWindDefenseCountOn:     // Wind
                case ParameterEffectType.RateWindDefenseCountOn:
                case ParameterEffectType.AddWindDefense:
                case ParameterEffectType.RateWindDefense:
                    if(0 <= effectValue) {
                        id = 3741;
                    }else {
                        id = 3742;
                    }
                    break;
                case ParameterEffectType.AddEarthDefenseCountOn:    // Earth
                case ParameterEffectType.RateEarthDefenseCountOn:
                case ParameterEffectType.AddEarthDefense:
                case ParameterEffectType.RateEarthDefense:
                    if(0 <= effectValue) {
                        id = 3739;
                    }else {
                        id = 3740;
                    }
                    break;
                case ParameterEffectType.AddEtherDefenseCountOn:    // Ether
                case ParameterEffectType.RateEtherDefenseCountOn:
                case ParameterEffectType.AddEtherDefense:
                case ParameterEffectType.RateEtherDefense:
                    if(0 <= effectValue) {
                        id = 3743;
                    }else {
                        id = 3744;
                    }
                    break;
                case ParameterEffectType.AddPrimaMateriaDefenseCountOn: // PrimaMateria
                case ParameterEffectType.RatePrimaMateriaDefenseCountOn:    
                case ParameterEffectType.AddPrimaMateriaDefense:
                case ParameterEffectType.RatePrimaMateriaDefense:
                    if(0 <= effectValue) {
                        id = 3745;
                    }else {
                        id = 3746;
                    }
                    break;
                case ParameterEffectType.CastTimeTimeOn:
                case ParameterEffectType.CastTimeCountOn:
                    // Reversed test: effectValue -10 or 0 gives 3747 and 5 gives 3748; GetBuffType
                    // uses the same reversed test, so the name and icon stay matched.
                    if(0 >= effectValue) {
                        id = 3747;
                    }else {
                        id = 3748;
                    }
                    break;
                case ParameterEffectType.CoolDownTimeTimeOn:
                case ParameterEffectType.CoolDownTimeCountOn:
                    // Same reversed test as CastTime: 0 or less gives 3749, above 0 gives 3750.
                    if(0 >= effectValue) {
                        id = 3749;
                    }else {
                        id = 3750;
                    }
                    break;

                // From here on every group takes a single id regardless of effectValue.
                case ParameterEffectType.DamageCutTimeOn:
                case ParameterEffectType.DamageCutCountOn:
                    id = 3759;
                    break;

                // Element tokens each get one id in the timed and counted forms alike.
                case ParameterEffectType.TokenFireTimeOn:          // Fire Token
                case ParameterEffectType.TokenFireCountOn:
                    id = 3751;
                    break;
                case ParameterEffectType.TokenWaterTimeOn:         // Water Token
                case ParameterEffectType.TokenWaterCountOn:
                    id = 3752;
                    break;
                case ParameterEffectType.TokenWindTimeOn:          // Wind Token
                case ParameterEffectType.TokenWindCountOn:
                    id = 3754;
                    break;
                case ParameterEffectType.TokenEarthTimeOn:         // Earth Token
                case ParameterEffectType.TokenEarthCountOn:
                    id = 3753;
                    break;
                case ParameterEffectType.TokenEtherTimeOn:         // Ether Token
                case ParameterEffectType.TokenEtherCountOn:
                    id = 3755;
                    break;
                case ParameterEffectType.TokenPrimaMateriaTimeOn:  // PrimaMateria Token
                case ParameterEffectType.TokenPrimaMateriaCountOn:
                    id = 3756;
                    break;

                // BecomeInvincible and Stun pair the counted form with the plain type, not a timed
                // form.
                case ParameterEffectType.BecomeInvincibleCountOn:
                case ParameterEffectType.BecomeInvincible:
                    id = 3764;
                    break;
                case ParameterEffectType.StunCountOn:
                case ParameterEffectType.Stun:
                    id = 3763;
                    break;

                case ParameterEffectType.ForceCriticalTimeOn:
                case ParameterEffectType.ForceCriticalCountOn:
                    id = 3760;
                    break;

                case ParameterEffectType.ContinuousRecoveryTimeOn:
                case ParameterEffectType.ContinuousRecoveryEffectCountOn:
                    id = 3762;
                    break;
                
                case ParameterEffectType.NightWalkerTimeOn:
                case ParameterEffectType.NightWalkerCountOn:
                    id = 3783;
                    break;

                case ParameterEffectType.ContinuousDamageTimeOn:
                case ParameterEffectType.ContinuousDamageEffectCountOn:
                    id = 3784;
                    break;

                case ParameterEffectType.PolishedIronTimeOn:
                case ParameterEffectType.PolishedIronCountOn:
                    id = 3785;
                    break;

                // Weapon tokens each map to one fixed id, again shared by the timed and counted
                // forms.
                case ParameterEffectType.TokenSwordTimeOn:
                case ParameterEffectType.TokenSwordCountOn:
                    id = 3765;
                    break;
                case ParameterEffectType.TokenHandSwordTimeOn:
                case ParameterEffectType.TokenHandSwordCountOn:
                    id = 3766;
                    break;
                case ParameterEffectType.TokenDaggerTimeOn:
                case ParameterEffectType.TokenDaggerCountOn:
                    id = 3767;
                    break;
                case ParameterEffectType.TokenAxeTimeOn:
                case ParameterEffectType.TokenAxeCountOn:
                    id = 3768;
                    break;
                case ParameterEffectType.TokenTwoHandAxeTimeOn:
                case ParameterEffectType.TokenTwoHandAxeCountOn:
                    id = 3769;
                    break;
                case ParameterEffectType.TokenTwoHandSpearTimeOn:
                case ParameterEffectType.TokenTwoHandSpearCountOn:
                    id = 3770;
                    break;
                case ParameterEffectType.TokenRodTimeOn:
                case ParameterEffectType.TokenRodCountOn:
                    id = 3771;
                    break;
                case ParameterEffectType.TokenHandsTimeOn:
                case ParameterEffectType.TokenHandsCountOn:
                    id = 3772;
                    break;
                case ParameterEffectType.TokenBowTimeOn:
                case ParameterEffectType.TokenBowCountOn:
                    id = 3773;
                    break;

                // The three stage tokens follow the same one-id-per-pair pattern.
                case ParameterEffectType.TokenFirstStageTimeOn:
                case ParameterEffectType.TokenFirstStageCountOn:
                    id = 3777;
                    break;
                case ParameterEffectType.TokenSecondStageTimeOn:
                case ParameterEffectType.TokenSecondStageCountOn:
                    id = 3778;
                    break;
                case ParameterEffectType.TokenThirdStageTimeOn:
                case ParameterEffectType.TokenThirdStageCountOn:
                    id = 3779;
                    break;

                // Both stances pair the counted form with the plain type.
                case ParameterEffectType.DefenseStanceCountOn:
                case ParameterEffectType.DefenseStance:
                    id = 3757;
                    break;
                case ParameterEffectType.AvoidStanceCountOn:
                case ParameterEffectType.AvoidStance:
                    id = 3758;
                    break;

                // Unlisted types fall through with id still 0.
                default:
                    break;
            }

            // _message must be non-null here; both constructors set it and nothing clears it.
            return _message.fieldMessage.GetMessage(id);
        }

        /// <summary>
        /// Static, so it works without an entry; it groups types like GetBuffName and applies the
        /// same sign tests, but returns an icon type. result starts as Invincible, so every
        /// unlisted type plus UseHP, ReactionHP, DamageCut, BecomeInvincible, ForceCritical,
        /// NightWalker, PolishedIron and both stances resolve to the same icon cell in
        /// SetBuffValue.
        /// </summary>
        public static UIBattleBuffIconType GetBuffType( ParameterEffectType type, int effectValue ) {
            UIBattleBuffIconType result = UIBattleBuffIconType.Invincible;
            switch( type ) {
                case ParameterEffectType.HpRecoveryTimeOn:
                case ParameterEffectType.HpRecoveryCountOn:
                case ParameterEffectType.AddHitPointCountOn:
                case ParameterEffectType.RateHitPointCountOn:
                case ParameterEffectType.IntervalHpCureAmountTimeOn:
                case ParameterEffectType.IntervalHpCurePeriodTimeOn:
                case ParameterEffectType.IntervalHpCureTimeOn:
                case ParameterEffectType.IntervalHpCureAmountCountOn:
                case ParameterEffectType.IntervalHpCurePeriodCountOn:
                case ParameterEffectType.IntervalHpCureCountOn:
                case ParameterEffectType.DamageOfTimeTimeOn:
                case ParameterEffectType.DamageOfTimeCountOn:
                case ParameterEffectType.AddHitPoint:
                case ParameterEffectType.RateHitPoint:
                    // As in GetBuffName, 0 counts as Up: value 0 gives HitPointUp and -1 gives
                    // HitPointDown.
                    if(0 <= effectValue) {
                        result = UIBattleBuffIconType.HitPointUp;
                    }else {
                        result = UIBattleBuffIconType.HitPointDown;
                    }
                    break;

                case ParameterEffectType.UseHPTimeOn:
                case ParameterEffectType.UseHPCountOn:
                    result = UIBattleBuffIconType.Invincible;
                    break;

                case ParameterEffectType.ReactionHPTimeOn:
                case ParameterEffectType.ReactionHPCountOn:
                    result = UIBattleBuffIconType.Invincible;
                    break;

                // Each graded stat maps to an Up or Down pair, matching the id pairs GetBuffName
                // chooses for the same cases.
                case ParameterEffectType.AddAttackCountOn:
                case ParameterEffectType.RateAttackCountOn:
                case ParameterEffectType.AddAttack:
                case ParameterEffectType.RateAttack:
                    if(0 <= effectValue) {
                        result = UIBattleBuffIconType.AttackUp;
                    }else {
                        result = UIBattleBuffIconType.AttackDown;
                    }
                    break;
                case ParameterEffectType.AddDefenseCountOn:
                case ParameterEffectType.RateDefenseCountOn:
                case ParameterEffectType.AddDefense:
                case ParameterEffectType.RateDefense:
                    if(0 <= effectValue) {
                        result = UIBattleBuffIconType.DefenseUp;
                    }else {
                        result = UIBattleBuffIconType.DefenseDown;
                    }
                    break;
                case ParameterEffectType.AddMagicAttackCountOn:
                case ParameterEffectType.RateMagicAttackCountOn:
                case ParameterEffectType.AddMagicAttack:
                case ParameterEffectType.RateMagicAttack:
                    if(0 <= effectValue) {
                        result = UIBattleBuffIconType.MagicAttackUp;
                    }else {
                        result = UIBattleBuffIconType.MagicAttackDown;
                    }
                    break;
                case ParameterEffectType.AddMagicDefenseCountOn:
                case ParameterEffectType.RateMagicDefenseCountOn:
                case ParameterEffectType.AddMagicDefense:
                case ParameterEffectType.RateMagicDefense:
                    if(0 <= effectValue) {
                        result = UIBattleBuffIconType.MagicDefenseUp;
                    }else {
                        result = UIBattleBuffIconType.MagicDefenseDown;
                    }
                    break;
                case ParameterEffectType.AddDamageLimitCountOn:
                case ParameterEffectType.AddDamageLimit:
                    if(0 <= effectValue) {
                        result = UIBattleBuffIconType.DamageLimitUp;
                    }else {
                        result = UIBattleBuffIconType.DamageLimitDown;
                    }
                    break;
                case ParameterEffectType.AddNumberOfAttackLimitCountOn:
                case ParameterEffectType.AddNumberOfAttackLimit:
                    if(0 <= effectValue) {
                        result = UIBattleBuffIconType.NumberOfAttackLimitUp;
                    }else {
                        result = UIBattleBuffIconType.NumberOfAttackLimitDown;
                    }
                    break;
                case ParameterEffectType.AddNumberOfAttackCountOn:
                case ParameterEffectType.AddNumberOfAttack:
                    if(0 <= effectValue) {
                        result = UIBattleBuffIconType.NumberOfAttackUp;
                    }else {
                        result = UIBattleBuffIconType.NumberOfAttackDown;
                    }
                    break;
                // Elemental attack icons: 0 or more gives the Up member, negative the Down member.
                case ParameterEffectType.AddFireAttackCountOn:      // Fire
                case ParameterEffectType.RateFireAttackCountOn:
                case ParameterEffectType.AddFireAttack:
                case ParameterEffectType.RateFireAttack:
                    if(0 <= effectValue) {
                        result = UIBattleBuffIconType.FireAttackUp;
                    }else {
                        result = UIBattleBuffIconType.FireAttackDown;
                    }
                    break;
                case ParameterEffectType.AddWaterAttackCountOn:     // Water
                case ParameterEffectType.RateWaterAttackCountOn:
                case ParameterEffectType.AddWaterAttack:
                case ParameterEffectType.RateWaterAttack:
                    if(0 <= effectValue) {
                        result = UIBattleBuffIconType.WaterAttackUp;
                    }else {
                        result = UIBattleBuffIconType.WaterAttackDown;
                    }
                    break;
                case ParameterEffectType.AddWindAttackCountOn:      // Wind
                case ParameterEffectType.RateWindAttackCountOn:
                case ParameterEffectType.AddWindAttack:
                case ParameterEffectType.RateWindAttack:
                    if(0 <= effectValue) {
                        result = UIBattleBuffIconType.WindAttackUp;
                    }else {
                        result = UIBattleBuffIconType.WindAttackDown;
                    }
                    break;
                case ParameterEffectType.AddEarthAttackCountOn:     // Earth
                case ParameterEffectType.RateEarthAttackCountOn:
                case ParameterEffectType.AddEarthAttack:
                case ParameterEffectType.RateEarthAttack:
                    if(0 <= effectValue) {
                        result = UIBattleBuffIconType.EarthAttackUp;
                    }else {
                        result = UIBattleBuffIconType.EarthAttackDown;
                    }
                    break;
                case ParameterEffectType.AddEtherAttackCountOn:     // Ether
                case ParameterEffectType.RateEtherAttackCountOn:
                case ParameterEffectType.AddEtherAttack:
                case ParameterEffectType.RateEtherAttack:
                    if(0 <= effectValue) {
                        result = UIBattleBuffIconType.EtherAttackUp;
                    }else {
                        result = UIBattleBuffIconType.EtherAttackDown;
                    }
                    break;
                case ParameterEffectType.AddPrimaMateriaAttackCountOn: // PrimaMateria
                case ParameterEffectType.RatePrimaMateriaAttackCountOn:
                case ParameterEffectType.AddPrimaMateriaAttack:
                case ParameterEffectType.RatePrimaMateriaAttack:
                    if(0 <= effectValue) {
                        result = UIBattleBuffIconType.PrimaMateriaAttackUp;
                    }else {
                        result = UIBattleBuffIconType.PrimaMateriaAttackDown;
                    }
                    break;
                // Both critical groups share CriticalUp and CriticalDown here, unlike GetBuffName,
                // which gives them separate names.
                case ParameterEffectType.CriticalEffectTimeOn:
                case ParameterEffectType.CriticalTimeTimeOn:
                case ParameterEffectType.CriticalEffectCountOn:
                case ParameterEffectType.CriticalTimeCountOn:
                    if(0 <= effectValue) {
                        result = UIBattleBuffIconType.CriticalUp;
                    }else {
                        result = UIBattleBuffIconType.CriticalDown;
                    }
                    break;
                // Elemental defense icons follow the same sign rule as the attack icons.
                case ParameterEffectType.AddFireDefenseCountOn:     // Fire
                case ParameterEffectType.RateFireDefenseCountOn:
                case ParameterEffectType.AddFireDefense:
                case ParameterEffectType.RateFireDefense:
                    if(0 <= effectValue) {
                        result = UIBattleBuffIconType.FireDefenseUp;
                    }else {
                        result = UIBattleBuffIconType.FireDefenseDown;
                    }
                    break;
                case ParameterEffectType.AddWaterDefenseCountOn:    // Water
                case ParameterEffectType.RateWaterDefenseCountOn:
                case ParameterEffectType.AddWaterDefense:
                case ParameterEffectType.RateWaterDefense:
                    if(0 <= effectValue) {
                        result = UIBattleBuffIconType.WaterDefenseUp;
                    }else {
                        result = UIBattleBuffIconType.WaterDefenseDown;
                    }
                    break;
                case ParameterEffectType.AddWindDefenseCountOn:     // Wind
                case ParameterEffectType.RateWindDefenseCountOn:
                case ParameterEffectType.AddWindDefense:
                case ParameterEffectType.RateWindDefense:
                    if(0 <= effectValue) {
                        result = UIBattleBuffIconType.WindDefenseUp;
                    }else {
                        result = UIBattleBuffIconType.WindDefenseDown;
                    }
                    break;
                case ParameterEffectType.AddEarthDefenseCountOn:    // Earth
                case ParameterEffectType.RateEarthDefenseCountOn:
                case ParameterEffectType.AddEarthDefense:
                case ParameterEffectType.RateEarthDefense:
                    if(0 <= effectValue) {
                        result = UIBattleBuffIconType.EarthDefenseUp;
                    }else {
                        result = UIBattleBuffIconType.EarthDefenseDown;
                    }
                    break;
                case ParameterEffectType.AddEtherDefenseCountOn:    // Ether
                case ParameterEffectType.RateEtherDefenseCountOn:
                case ParameterEffectType.AddEtherDefense:
                case ParameterEffectType.RateEtherDefense:
                    if(0 <= effectValue) {
                        result = UIBattleBuffIconType.EtherDefenseUp;
                    }else {
                        result = UIBattleBuffIconType.EtherDefenseDown;
                    }
                    break;
                case ParameterEffectType.AddPrimaMateriaDefenseCountOn: // PrimaMateria
                case ParameterEffectType.RatePrimaMateriaDefenseCountOn:    
                case ParameterEffectType.AddPrimaMateriaDefense:
                case ParameterEffectType.RatePrimaMateriaDefense:
                    if(0 <= effectValue) {
                        result = UIBattleBuffIconType.PrimaMateriaDefenseUp;
                    }else {
                        result = UIBattleBuffIconType.PrimaMateriaDefenseDown;
                    }
                    break;
                case ParameterEffectType.CastTimeTimeOn:
                case ParameterEffectType.CastTimeCountOn:
                    // Zero or negative gives CastTimeUp: -10 and 0 map to Up, 5 maps to Down.
                    if(0 >= effectValue) {
                        result = UIBattleBuffIconType.CastTimeUp;
                    }else {
                        result = UIBattleBuffIconType.CastTimeDown;
                    }
                    break;
                case ParameterEffectType.CoolDownTimeTimeOn:
                case ParameterEffectType.CoolDownTimeCountOn:
                    // Same reversed rule for cool-down: 0 or less gives CoolTimeUp, above 0 gives
                    // CoolTimeDown.
                    if(0 >= effectValue) {
                        result = UIBattleBuffIconType.CoolTimeUp;
                    }else {
                        result = UIBattleBuffIconType.CoolTimeDown;
                    }
                    break;

                case ParameterEffectType.DamageCutTimeOn:
                case ParameterEffectType.DamageCutCountOn:
                    result = UIBattleBuffIconType.Invincible;
                    break;

                // Token types ignore effectValue and map one-to-one onto token icons.
                case ParameterEffectType.TokenFireTimeOn:          // Fire Token
                case ParameterEffectType.TokenFireCountOn:
                    result = UIBattleBuffIconType.FireToken;
                    break;
                case ParameterEffectType.TokenWaterTimeOn:         // Water Token
                case ParameterEffectType.TokenWaterCountOn:
                    result = UIBattleBuffIconType.WaterToken;
                    break;
                case ParameterEffectType.TokenWindTimeOn:          // Wind Token
                case ParameterEffectType.TokenWindCountOn:
                    result = UIBattleBuffIconType.WindToken;
                    break;
                case ParameterEffectType.TokenEarthTimeOn:         // Earth Token
                case ParameterEffectType.TokenEarthCountOn:
                    result = UIBattleBuffIconType.EarthToken;
                    break;
                case ParameterEffectType.TokenEtherTimeOn:         // Ether Token
                case ParameterEffectType.TokenEtherCountOn:
                    result = UIBattleBuffIconType.EtherToken;
                    break;
                case ParameterEffectType.TokenPrimaMateriaTimeOn:  // PrimaMateria Token
                case ParameterEffectType.TokenPrimaMateriaCountOn:
                    result = UIBattleBuffIconType.PrimaMateriaToken;
                    break;

                case ParameterEffectType.BecomeInvincibleCountOn:
                case ParameterEffectType.BecomeInvincible:
                    result = UIBattleBuffIconType.Invincible;
                    break;
                case ParameterEffectType.StunCountOn:
                case ParameterEffectType.Stun:
                    result = UIBattleBuffIconType.Stun;
                    break;

                case ParameterEffectType.ForceCriticalTimeOn:
                case ParameterEffectType.ForceCriticalCountOn:
                    result = UIBattleBuffIconType.Invincible;
                    break;

                case ParameterEffectType.ContinuousRecoveryTimeOn:
                case ParameterEffectType.ContinuousRecoveryEffectCountOn:
                    result = UIBattleBuffIconType.ContinuousRecovery;
                    break;
                
                case ParameterEffectType.NightWalkerTimeOn:
                case ParameterEffectType.NightWalkerCountOn:
                    result = UIBattleBuffIconType.Invincible;
                    break;

                case ParameterEffectType.ContinuousDamageTimeOn:
                case ParameterEffectType.ContinuousDamageEffectCountOn:
                    result = UIBattleBuffIconType.ContinuousDamage;
                    break;

                case ParameterEffectType.PolishedIronTimeOn:
                case ParameterEffectType.PolishedIronCountOn:
                    result = UIBattleBuffIconType.Invincible;
                    break;

                // Weapon token icons, again chosen without regard to effectValue.
                case ParameterEffectType.TokenSwordTimeOn:
                case ParameterEffectType.TokenSwordCountOn:
                    result = UIBattleBuffIconType.SwordToken;
                    break;
                case ParameterEffectType.TokenHandSwordTimeOn:
                case ParameterEffectType.TokenHandSwordCountOn:
                    result = UIBattleBuffIconType.TwoHandSwordToken;
                    break;
                case ParameterEffectType.TokenDaggerTimeOn:
                case ParameterEffectType.TokenDaggerCountOn:
                    result = UIBattleBuffIconType.DaggerToken;
                    break;
                case ParameterEffectType.TokenAxeTimeOn:
                case ParameterEffectType.TokenAxeCountOn:
                    result = UIBattleBuffIconType.AxeToken;
                    break;
                case ParameterEffectType.TokenTwoHandAxeTimeOn:
                case ParameterEffectType.TokenTwoHandAxeCountOn:
                    result = UIBattleBuffIconType.TwoHandAxeToken;
                    break;
                case ParameterEffectType.TokenTwoHandSpearTimeOn:
                case ParameterEffectType.TokenTwoHandSpearCountOn:
                    result = UIBattleBuffIconType.TwoHandSpearToken;
                    break;
                case ParameterEffectType.TokenRodTimeOn:
                case ParameterEffectType.TokenRodCountOn:
                    result = UIBattleBuffIconType.RodToken;
                    break;
                case ParameterEffectType.TokenHandsTimeOn:
                case ParameterEffectType.TokenHandsCountOn:
                    result = UIBattleBuffIconType.HandsToken;
                    break;
                case ParameterEffectType.TokenBowTimeOn:
                case ParameterEffectType.TokenBowCountOn:
                    result = UIBattleBuffIconType.BowToken;
                    break;

                // Stage tokens map to their own icons, so their grid cell comes from these enum
                // values in SetBuffValue.
                case ParameterEffectType.TokenFirstStageTimeOn:
                case ParameterEffectType.TokenFirstStageCountOn:
                    result = UIBattleBuffIconType.FirstStageToken;
                    break;
                case ParameterEffectType.TokenSecondStageTimeOn:
                case ParameterEffectType.TokenSecondStageCountOn:
                    result = UIBattleBuffIconType.SecondStageToken;
                    break;
                case ParameterEffectType.TokenThirdStageTimeOn:
                case ParameterEffectType.TokenThirdStageCountOn:
                    result = UIBattleBuffIconType.ThirdStageToken;
                    break;

                case ParameterEffectType.DefenseStanceCountOn:
                case ParameterEffectType.DefenseStance:
                    result = UIBattleBuffIconType.Invincible;
                    break;
                case ParameterEffectType.AvoidStanceCountOn:
                case ParameterEffectType.AvoidStance:
                    result = UIBattleBuffIconType.Invincible;
                    break;

                // Unlisted types leave result at its initial Invincible.
                default:
                    break;
            }
            // The returned enum value is later read as a sprite-grid index by SetBuffValue, so its
            // integer value decides the cell.
            return result;
        }
    }

}// namespace Briletro
