// Stands in for the missing UIRideSkillList: the passive skills a mount has learnt at its current level, one name and explanation per line
namespace Briletro
{
    using System.Text;
    using UnityEngine;

    public class UIRideSkillList
    {
        /// <summary>
        /// Panel size. The text area is 32 narrower and 24 shorter, which leaves 16 and 12 on each
        /// side.
        /// </summary>
        private const int Width = 432;
        private const int Height = 150;

        private LegacyUIRawImage baseImage;
        private CustomText skillText;
        private RideMenuContext context;

        public UIRideSkillList(RectTransform rectTransform, RideMenuContext inContext, LegacyUICreator uiCreator)
        {
            context = inContext;
            baseImage = new LegacyUIRawImage(LegacyUIRawImage.ImageType.NinePatch, uiCreator);
            baseImage.SetParent(rectTransform);
            baseImage.SetImage(UIResource.getResource(UIResource.NUM.TITLE_ILLUST_ALPHA));
            baseImage.SetUVPixel(114, 196, 28, 28);
            baseImage.SetNinePatchBorder(13, 13, 13, 13);
            baseImage.SetSize(Width, Height);

            skillText = uiCreator.CreateText();
            // Passing false keeps the text's local layout relative to the new parent instead of
            // keeping its world position.
            skillText.transform.SetParent(baseImage.GetRectTransform(), false);
            skillText.rectTransform.SetAnchor(RectTransformAnchor.Center);
            // With a centre anchor, sizeDelta is the full size here: 400 by 126.
            skillText.rectTransform.sizeDelta = new Vector2(Width - 32, Height - 24);
            skillText.alignment = TextAnchor.UpperLeft;
            skillText.color = UIGlobal.NORMAL_TEXT_COLOR_WHITE;
            skillText.SetFontSize(18);
        }

        public void Destroy()
        {
            // After the first call baseImage is null, so a repeated Destroy does nothing.
            if (baseImage != null) { baseImage.Destroy(); baseImage = null; }
        }

        // 騎獣のパッシブ表から、今のレベルで届いている段のスキルを並べる
        public void InitList(RideCharacterData rideCharaData, CharacterRideGrowth rideGrowth)
        {
            StringBuilder builder = new StringBuilder();
            RidePassiveBuffData buffData = context.masterDatas.masterRidePassiveBuffData.GetById(rideCharaData.passiveTableId);
            // If there is no table for passiveTableId, the text is emptied.
            if (buffData != null)
            {
                for (int i = 0; i < buffData.levels.Length; i++)
                {
                    // Unreached levels are skipped with continue rather than break, so the order
                    // of the levels does not matter. With needLevel values of 1, 5 and 10 at level
                    // 5, the first two are listed.
                    if (buffData.levels[i].needLevel > rideGrowth.level) continue;
                    int[] skillIds = buffData.levels[i].passiveSkillIds;
                    for (int j = 0; j < skillIds.Length; j++)
                    {
                        SkillData skill = context.masterDatas.masterRideSkillPassiveData.GetById(skillIds[j]);
                        // Skill ids that are not in the master data are skipped silently.
                        if (skill == null) continue;
                        // Each skill takes two lines, name then explanation, and the text ends
                        // with a trailing newline.
                        builder.Append(skill.name).Append('\n').Append(skill.explanation).Append('\n');
                    }
                }
            }
            // The whole text is replaced, so calling this again for another ride clears the old
            // list.
            skillText.text = builder.ToString();
        }

        public void Update()
        {
        }

        public void SetAnchor(RectTransformAnchor anchor)
        {
            baseImage.SetAnchor(anchor);
        }

        public void SetPosition(float x, float y)
        {
            baseImage.SetPosition(x, y);
        }

        public void SetActive(bool b)
        {
            baseImage.SetActive(b);
        }

        public bool IsActive()
        {
            return baseImage.IsActive();
        }

        /// <summary>
        /// Nothing in this panel takes input, so enable changes have no effect on it.
        /// </summary>
        public void TotalizedEnableStatedChanged(bool b)
        {
        }

        public void UpdateLoopAnimation(float t)
        {
        }
    }
}
