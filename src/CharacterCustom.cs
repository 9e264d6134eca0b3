/*
 * Caches Unity shader property IDs for character color slots, a utility texture and decal slot 0,
 * maps slot indices to those IDs, and reads and writes morph weights. GetMorphTargets resolves
 * requested morph names to MorphTarget entries once, and SetMorphValue and GetMorphValue then
 * treat a min/max pair of those targets as one signed value. Everything here is static and
 * read-only, so the calls need no particular order.
 */
using System.Linq;
using UnityEngine;

namespace Briletro
{
    public class CharacterCustom
    {
        /// <summary>
        /// Prepended to every requested name in GetMorphTargets, so a request for "Smile" matches
        /// only a morph named "blendShape1.Smile".
        /// </summary>
        public const string MorphPrefixName = "blendShape1.";

        public static readonly int Colors0Id = Shader.PropertyToID("_Colors0");
        public static readonly int Colors1Id = Shader.PropertyToID("_Colors1");
        public static readonly int Colors2Id = Shader.PropertyToID("_Colors2");
        public static readonly int Colors3Id = Shader.PropertyToID("_Colors3");
        public static readonly int Colors4Id = Shader.PropertyToID("_Colors4");
        public static readonly int Colors5Id = Shader.PropertyToID("_Colors5");
        public static readonly int Colors6Id = Shader.PropertyToID("_Colors6");
        public static readonly int Colors7Id = Shader.PropertyToID("_Colors7");
        public static readonly int Colors8Id = Shader.PropertyToID("_Colors8");
        public static readonly int ShadeAddColorId = Shader.PropertyToID("_ShadeAddColor");

        /// <summary>
        /// White with zero alpha. As a Color32 it becomes (255, 255, 255, 0), the default dye value
        /// that CharacterLoader fills in.
        /// </summary>
        public static readonly Color ColorsDefaultColor = new Color(1f, 1f, 1f, 0f);

        public static readonly int UtilityTexId = Shader.PropertyToID("_UtilityTex");

        public static readonly int DecalTextures0Id = Shader.PropertyToID("_DecalTex0");
        public static readonly int DecalAreas0Id = Shader.PropertyToID("_DecalArea0");
        public static readonly int DecalPositions0Id = Shader.PropertyToID("_DecalPos0");
        public static readonly int DecalMatrixs0Id = Shader.PropertyToID("_DecalMat0");
        public static readonly int DecalColors0Id = Shader.PropertyToID("_DecalColor0");

        /// <summary>
        /// Returns one entry per requested name, in request order. A name that is never matched
        /// gets MorphTarget(null, -1), so no entry is null.
        /// </summary>
        public static MorphTarget[] GetMorphTargets(string[] morphNames, ModelObject modelObject)
        {
            var morphTargets = new MorphTarget[morphNames.Length];

            // Matching compares string hashes, so each prefixed request is hashed once up front
            // and each shape morph once below.
            var morphNameHashs = new int[morphNames.Length];
            for (var i = 0; i < morphNameHashs.Length; i++)
            {
                var morphShapeName = MorphPrefixName + morphNames[i];
                morphNameHashs[i] = morphShapeName.GetHashCode();
            }

            var morphTargetCount = 0;
            for (var shapeIndex = 0; shapeIndex < modelObject.GetShapeCount(); shapeIndex++)
            {
                var shape = modelObject.GetShape(shapeIndex);
                for (var morphIndex = 0; morphIndex < shape.GetMorphCount(); morphIndex++)
                {
                    var morphName = shape.GetMorphName(morphIndex);
                    var morphNameHash = morphName.GetHashCode();

                    for (var i = 0; i < morphNameHashs.Length; i++)
                    {
                        if (morphNameHashs[i] != morphNameHash)
                        {
                            continue;
                        }

                        // Only a slot's first hit is counted, and a later hit overwrites the
                        // stored target without counting again. If a name is requested twice, the
                        // break fills only its first slot, so the early return never fires and the
                        // second slot ends as a placeholder.
                        if (morphTargets[i] == null)
                        {
                            morphTargetCount++;
                        }

                        morphTargets[i] = new MorphTarget(shape, morphIndex);
                        break;
                    }

                    // Stops scanning once every slot is filled. With an empty request list, both
                    // count and length are 0, so this returns at the first morph seen.
                    if (morphTargetCount == morphTargets.Length)
                    {
                        return morphTargets;
                    }
                }
            }

            for (var i = 0; i < morphTargets.Length; i++)
            {
                if (morphTargets[i] == null)
                {
                    morphTargets[i] = new MorphTarget(null, -1);
                }
            }

            return morphTargets;
        }

        /// <summary>
        /// Splits a signed value over two one-sided morphs: -30 gives min 30 and max 0, 45 gives
        /// min 0 and max 45, and 0 clears both.
        /// </summary>
        public static void SetMorphValue(MorphTarget min, MorphTarget max, int value)
        {
            min.SetWeight(-1f * Mathf.Min(value, 0));
            max.SetWeight(1f * Mathf.Max(value, 0));
        }

        /// <summary>
        /// Reads back max weight minus min weight, truncated toward zero by the sbyte cast. Min 30
        /// with max 0 yields -30, which undoes SetMorphValue(-30).
        /// </summary>
        public static sbyte GetMorphValue(MorphTarget min, MorphTarget max)
        {
            var value = 0f;
            value += min.GetWeight() / (-1f);
            value += max.GetWeight() / 1f;

            return (sbyte) value;
        }

        /// <summary>
        /// Only indices 2, 3 and 4 map to an ID; any other index yields 0.
        /// </summary>
        public static int GetColorNameId(int index)
        {
            switch (index)
            {
                case 2:
                    return Colors2Id;
                case 3:
                    return Colors3Id;
                case 4:
                    return Colors4Id;
            }

            return 0;
        }

        /// <summary>
        /// Each decal getter knows only slot 0 and returns 0 for any other index.
        /// </summary>
        public static int GetDecalTextureNameId(int index)
        {
            switch (index)
            {
                case 0:
                    return DecalTextures0Id;
            }

            return 0;
        }

        public static int GetDecalAreaNameId(int index)
        {
            switch (index)
            {
                case 0:
                    return DecalAreas0Id;
            }

            return 0;
        }

        public static int GetDecalPositionNameId(int index)
        {
            switch (index)
            {
                case 0:
                    return DecalPositions0Id;
            }

            return 0;
        }

        public static int GetDecalMatrixNameId(int index)
        {
            switch (index)
            {
                case 0:
                    return DecalMatrixs0Id;
            }

            return 0;
        }

        public static int GetDecalColorNameId(int index)
        {
            switch (index)
            {
                case 0:
                    return DecalColors0Id;
            }

            return 0;
        }
    }
}
