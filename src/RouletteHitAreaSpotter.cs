/*
 * Shows one betting area on the table as a pulsing, tinted square. The constructor builds a quad
 * mesh, an alpha material and a GameObject, then places and scales the object from the rule and
 * index through RouletteUtility. SetColor fixes the base colour, whose alpha sets the top of the
 * pulse; either Update overload then rewrites the material alpha each frame while the object is
 * active. Update() also calls AllSpot, which for outside bets draws extra copies of the quad over
 * each matching number with Graphics.DrawMesh, which renders only for the frame it is called in.
 */
using UnityEngine;
using System;

namespace Briletro
{
    public class RouletteHitAreaSpotter
    {
        /// <summary>
        /// Lift above the table so the quad does not share a plane with the surface beneath it.
        /// </summary>
        const float OffsetY = 0.001f;
        /// <summary>
        /// Multiplies elapsed seconds; since |sin| repeats every pi, one pulse takes pi/3, about
        /// 1.05 seconds.
        /// </summary>
        const float AnimationSpeed = 3.0f;
        /// <summary>
        /// Floor of the pulsing alpha, so the highlight never fades fully out.
        /// </summary>
        const float ColorAlphaMin = 0.1f;

        GameObject _spotterObject;
        Mesh _spotterMesh;
        Material _spotterMaterial;
        /// <summary>
        /// Base colour from SetColor; only its alpha shapes the pulse range, and its RGB is copied
        /// unchanged every frame.
        /// </summary>
        Color _spotterColor;

        BettingRule _rule;
        int _index;

        /// <summary>
        /// Accumulated phase in radians fed to Mathf.Sin; it keeps growing and is not reset here.
        /// </summary>
        float _animationTimeCount;


        /// <summary>
        /// コンストラクタ
        /// </summary>
        public RouletteHitAreaSpotter(BettingRule rule, int index)
        {
            // Placeholder pair for the equality test in SetRuleAndIndex; any other pair passed to
            // the constructor gets placed and scaled on that first call.
            _rule = BettingRule.Black;
            _index = -1;

            // The objects must exist before SetRuleAndIndex, which writes to their transform.
            CreateObjects();

            SetRuleAndIndex(rule, index);
        }

        public void Destroy()
        {
            // Each resource is null-checked and then nulled, so a second Destroy does nothing;
            // DestroyImmediate frees them at once rather than at the end of the frame.
            if (null != _spotterObject)
            {
                GameObject.DestroyImmediate(_spotterObject);
                _spotterObject = null;
            }
            if (null != _spotterMesh)
            {
                GameObject.DestroyImmediate(_spotterMesh);
                _spotterMesh = null;
            }
            if (null != _spotterMaterial)
            {
                GameObject.DestroyImmediate(_spotterMaterial);
                _spotterMaterial = null;
            }
        }

        public void Update(float time)
        {
            // An inactive spotter keeps its phase frozen and its material untouched.
            if (!_spotterObject.activeSelf)
            {
                return;
            }

            _animationTimeCount += time * AnimationSpeed;
            // Range is the gap between the base alpha and the floor; a base alpha equal to the
            // floor makes the pulse flat.
            float colorAlphaRange = _spotterColor.a - ColorAlphaMin;

            Color color = _spotterColor;
            // Example: with base alpha 1.0 the range is 0.9, so alpha runs from 0.1 when sin is 0
            // up to 1.0 when |sin| is 1.
            color.a = MathHelper.Abs(Mathf.Sin(_animationTimeCount) * colorAlphaRange) + ColorAlphaMin;
            _spotterMaterial.color = color;
        }

        public void Update()
        {
            if (!_spotterObject.activeSelf)
            {
                return;
            }

            // Same pulse as Update(float), but it reads Time.deltaTime itself; this overload adds
            // the per-number drawing.
            _animationTimeCount += Time.deltaTime * AnimationSpeed;
            float colorAlphaRange = _spotterColor.a - ColorAlphaMin;

            Color color = _spotterColor;
            color.a = MathHelper.Abs(Mathf.Sin(_animationTimeCount) * colorAlphaRange) + ColorAlphaMin;
            _spotterMaterial.color = color;

            // DrawMesh output lasts one frame, so AllSpot has to run on every frame in which the
            // numbers should stay lit.
            AllSpot();
        }

        public bool IsActive()
        {
            return _spotterObject.activeSelf;
        }

        public void SetActive(bool b)
        {
            if (_spotterObject.activeSelf != b)
            {
                _spotterObject.SetActive(b);
            }
        }

        public void SetRuleAndIndex(BettingRule rule, int index)
        {
            if (_rule == rule && _index == index)
            {
                return;
            }

            _rule = rule;
            _index = index;

            // Position comes from RouletteUtility for this rule and index, then OffsetY is added
            // on top. Scale depends on the rule alone, so every index of one rule gets the same
            // size.
            _spotterObject.transform.localPosition = RouletteUtility.GetCenterPositionByBettingRuleAndIndex(_rule, _index);
            _spotterObject.transform.localPosition += Vector3.up * OffsetY;
            _spotterObject.transform.localScale = RouletteUtility.GetScaleByBettingRule(_rule);

            // The zero pocket overrides the Single scale. Depth triples from 0.18 to 0.54, and the
            // quad moves back 0.18. It then covers from 0.18 behind the returned point to 0.36 in
            // front of it along Z.
            if (BettingRule.Single == _rule && 0 == _index)
            {
                // 0の専用処理
                _spotterObject.transform.localScale = new Vector3(1f, 1f, 3f);
                _spotterObject.transform.localPosition += new Vector3(0f, 0f, -0.18f);
            }
        }

        public BettingRule GetBettingRule()
        {
            return _rule;
        }

        public int GetIndex()
        {
            return _index;
        }

        /// <summary>
        /// オブジェクト作成
        /// </summary>
        private void CreateObjects()
        {
            _spotterMesh = new Mesh();
            // A 0.18 by 0.18 square in the XZ plane with a corner at the local origin, so the
            // object's position is the square's corner at minimum X and Z.
            _spotterMesh.vertices = new Vector3[] {
				new Vector3(0, 0, 0.18f),
				new Vector3(0.18f, 0, 0.18f),
				new Vector3(0, 0, 0),
				new Vector3(0.18f, 0, 0)
			};
            // Two triangles that share the edge between vertices 1 and 2 form the square.
            _spotterMesh.triangles = new int[] {
				0,
				1,  
				2,
				2,
				1,
				3
			};
            // Normals and bounds are derived from the vertices and triangles assigned above, so
            // they must come after them.
            _spotterMesh.RecalculateNormals();
            _spotterMesh.RecalculateBounds();
            _spotterMesh.Optimize();

            // Each spotter owns its own material instance, so colour and pulse phase differ per
            // spotter; Destroy frees it.
            _spotterMaterial = new Material(ShaderManager.Find("Briletro/Effect/Unlit/Alpha"));

            _spotterObject = new GameObject();
            // This is the same layer AllSpot passes to DrawMesh, so the object and its per-number
            // copies are seen by the same cameras.
            _spotterObject.layer = (int)GameObjectLayerDefinition.BallAndNumber;

            MeshRenderer renderer = _spotterObject.AddComponent<MeshRenderer>();
            renderer.material = _spotterMaterial;

            MeshFilter filter = _spotterObject.AddComponent<MeshFilter>();
            filter.mesh = _spotterMesh;
        }

        /*--------------------------*/
        //  色反映処理
        /*--------------------------*/
        public void SetColor(Color32 color)
        {
            // The base colour is kept for the pulse and also applied at once, so the colour shows
            // even before the next Update.
            _spotterColor = color;
            _spotterMaterial.color = color;
        }

        /*--------------------------*/
        //  範囲特定
        /*--------------------------*/
        private void AllSpot()
        {
            // Inside bets and Single draw nothing extra; only the outside bets below are expanded
            // into numbers.
            Vector3 pos = new Vector3();

            switch (_rule)
            {
                case BettingRule.Line:
                case BettingRule.Corner:
                case BettingRule.Street:
                case BettingRule.VerticalSplit:
                case BettingRule.HorizontalSplit:
                case BettingRule.Single:

                    // その他は処理しない
                    break;

                default:
                    // 途中で使用する座標
                    pos = new Vector3();
                    switch (_rule)
                    {
                        case BettingRule.Red:

                            // Loops over numbers 1 to 36 only, so zero is never lit by an outside
                            // bet. Each match draws the quad at that number's Single position,
                            // lifted by OffsetY, and DrawMesh takes that position in world space.
                            for (int i = 1; i <= 36; i++)
                            {
                                if (RouletteUtility.IsRed(i))
                                {
                                    pos = RouletteUtility.GetCenterPositionByBettingRuleAndIndex(BettingRule.Single, i);
                                    pos += Vector3.up * OffsetY;
                                    // With identity rotation, the square is drawn axis-aligned
                                    // using this spotter's own material, so the copies pulse in
                                    // step with the object.
                                    Graphics.DrawMesh(_spotterMesh, pos, Quaternion.identity, _spotterMaterial, (int)GameObjectLayerDefinition.BallAndNumber);
                                }
                            }
                            break;


                        case BettingRule.Black:

                            // Black is taken as every number from 1 to 36 that is not red.
                            for (int i = 1; i <= 36; i++)
                            {
                                if (!RouletteUtility.IsRed(i))
                                {
                                    pos = RouletteUtility.GetCenterPositionByBettingRuleAndIndex(BettingRule.Single, i);
                                    pos += Vector3.up * OffsetY;
                                    Graphics.DrawMesh(_spotterMesh, pos, Quaternion.identity, _spotterMaterial, (int)GameObjectLayerDefinition.BallAndNumber);
                                }
                            }
                            break;

                        case BettingRule.Odd:

                            for (int i = 1; i <= 36; i++)
                            {
                                if (RouletteUtility.IsOdd(i))
                                {
                                    pos = RouletteUtility.GetCenterPositionByBettingRuleAndIndex(BettingRule.Single, i);
                                    pos += Vector3.up * OffsetY;
                                    Graphics.DrawMesh(_spotterMesh, pos, Quaternion.identity, _spotterMaterial, (int)GameObjectLayerDefinition.BallAndNumber);
                                }
                            }
                            break;

                        case BettingRule.Even:

                            for (int i = 1; i <= 36; i++)
                            {
                                // Even, like Low below, is the complement of the positive test
                                // within 1 to 36.
                                if (!RouletteUtility.IsOdd(i))
                                {
                                    pos = RouletteUtility.GetCenterPositionByBettingRuleAndIndex(BettingRule.Single, i);
                                    pos += Vector3.up * OffsetY;
                                    Graphics.DrawMesh(_spotterMesh, pos, Quaternion.identity, _spotterMaterial, (int)GameObjectLayerDefinition.BallAndNumber);
                                }
                            }
                            break;

                        case BettingRule.High:

                            for (int i = 1; i <= 36; i++)
                            {
                                if (RouletteUtility.IsHigh(i))
                                {
                                    pos = RouletteUtility.GetCenterPositionByBettingRuleAndIndex(BettingRule.Single, i);
                                    pos += Vector3.up * OffsetY;
                                    Graphics.DrawMesh(_spotterMesh, pos, Quaternion.identity, _spotterMaterial, (int)GameObjectLayerDefinition.BallAndNumber);
                                }
                            }
                            break;

                        case BettingRule.Low:

                            for (int i = 1; i <= 36; i++)
                            {
                                if (!RouletteUtility.IsHigh(i))
                                {
                                    pos = RouletteUtility.GetCenterPositionByBettingRuleAndIndex(BettingRule.Single, i);
                                    pos += Vector3.up * OffsetY;
                                    Graphics.DrawMesh(_spotterMesh, pos, Quaternion.identity, _spotterMaterial, (int)GameObjectLayerDefinition.BallAndNumber);
                                }
                            }
                            break;

                        case BettingRule.DozenFirst:

                            // Dozen and column membership come from RouletteUtility predicates,
                            // while AreaSpotterControler picks the same areas with its own range
                            // and modulo tests.
                            for (int i = 1; i <= 36; i++)
                            {
                                if (RouletteUtility.IsDozenFirst(i))
                                {
                                    pos = RouletteUtility.GetCenterPositionByBettingRuleAndIndex(BettingRule.Single, i);
                                    pos += Vector3.up * OffsetY;
                                    Graphics.DrawMesh(_spotterMesh, pos, Quaternion.identity, _spotterMaterial, (int)GameObjectLayerDefinition.BallAndNumber);
                                }
                            }
                            break;

                        case BettingRule.DozenSecond:

                            for (int i = 1; i <= 36; i++)
                            {
                                if (RouletteUtility.IsDozenSecond(i))
                                {
                                    pos = RouletteUtility.GetCenterPositionByBettingRuleAndIndex(BettingRule.Single, i);
                                    pos += Vector3.up * OffsetY;
                                    Graphics.DrawMesh(_spotterMesh, pos, Quaternion.identity, _spotterMaterial, (int)GameObjectLayerDefinition.BallAndNumber);
                                }
                            }
                            break;

                        case BettingRule.DozenThird:

                            for (int i = 1; i <= 36; i++)
                            {
                                if (RouletteUtility.IsDozenThird(i))
                                {
                                    pos = RouletteUtility.GetCenterPositionByBettingRuleAndIndex(BettingRule.Single, i);
                                    pos += Vector3.up * OffsetY;
                                    Graphics.DrawMesh(_spotterMesh, pos, Quaternion.identity, _spotterMaterial, (int)GameObjectLayerDefinition.BallAndNumber);
                                }
                            }
                            break;

                        case BettingRule.ColumnLeft:

                            for (int i = 1; i <= 36; i++)
                            {
                                if (RouletteUtility.IsColumnLeft(i))
                                {
                                    pos = RouletteUtility.GetCenterPositionByBettingRuleAndIndex(BettingRule.Single, i);
                                    pos += Vector3.up * OffsetY;
                                    Graphics.DrawMesh(_spotterMesh, pos, Quaternion.identity, _spotterMaterial, (int)GameObjectLayerDefinition.BallAndNumber);
                                }
                            }
                            break;

                        case BettingRule.ColumnCenter:

                            for (int i = 1; i <= 36; i++)
                            {
                                if (RouletteUtility.IsColumnCenter(i))
                                {
                                    pos = RouletteUtility.GetCenterPositionByBettingRuleAndIndex(BettingRule.Single, i);
                                    pos += Vector3.up * OffsetY;
                                    Graphics.DrawMesh(_spotterMesh, pos, Quaternion.identity, _spotterMaterial, (int)GameObjectLayerDefinition.BallAndNumber);
                                }
                            }
                            break;

                        case BettingRule.ColumnRight:

                            for (int i = 1; i <= 36; i++)
                            {
                                if (RouletteUtility.IsColumnRight(i))
                                {
                                    pos = RouletteUtility.GetCenterPositionByBettingRuleAndIndex(BettingRule.Single, i);
                                    pos += Vector3.up * OffsetY;
                                    Graphics.DrawMesh(_spotterMesh, pos, Quaternion.identity, _spotterMaterial, (int)GameObjectLayerDefinition.BallAndNumber);
                                }
                            }
                            break;
                    }
                    break;
            }
        }
    }
}
