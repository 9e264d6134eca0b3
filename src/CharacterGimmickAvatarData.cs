/*
 * Describes a non-human object by id, model path and model category. It reports no coordinate and
 * is never human, so CharacterLoader reads modelPath and modelCategory from this type directly
 * when it queues the model load.
 */
using UnityEngine;

namespace Briletro
{
    public class CharacterGimmickAvatarData : ICharacterAvatarData
    {
        public int id = 0;
        public string modelPath = string.Empty;
        public ModelCategory modelCategory;

        public CharacterGimmickAvatarData(int id, string modelPath, ModelCategory modelCategory)
        {
            this.id = id;
            this.modelPath = modelPath;
            this.modelCategory = modelCategory;
        }

        public override CharacterAvatarType GetAvatarType()
        {
            return CharacterAvatarType.Gimmick;
        }

        public override int GetId()
        {
            return id;
        }

        public override bool IsHuman()
        {
            return false;
        }

        public override CoordinateData GetCoordinate()
        {
            return null;
        }
    }
}
