/*
 * Highlights the pockets on the roulette wheel model that the current bets cover. SetBetPointData
 * turns the bet table into a 37-entry flag array, one entry per number from 0 to 36. It then
 * creates one small quad as a child of the wheel's root object for each flagged number, placed by
 * that number's slot in the wheel order. All spots share one mesh and one material, so Update
 * pulses every spot's alpha at once by changing that material. Clear removes the spots and resets
 * the flags; Destroy also frees the mesh and material.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Briletro
{
    public class RouletteModelHitAreaSpotter
    {
        /// <summary>
        /// Radius from the wheel centre at which spots are placed.
        /// </summary>
        const float DistanceFromRouletteModelCenter = 0.63f;
        const float ColorAlphaMax = 1.0f;
        /// <summary>
        /// Update swings alpha between these two values and ignores the alpha set in
        /// SetBetPointData.
        /// </summary>
        const float ColorAlphaMin = 0.1f;

        GameObject _rootObject;
        Material _material;
        Mesh _mesh;

        List<GameObject> _spotter;

        float _animationTimeCount;
        /// <summary>
        /// Indexed by roulette number; flags only accumulate until Clear resets them.
        /// </summary>
        bool[] _spottedNumber = new bool[37];

        public RouletteModelHitAreaSpotter(GameObject rouletteModelRotation)
        {
            // Spots are parented here, so they follow this object's position and rotation.
            _rootObject = rouletteModelRotation;
            _spotter = new List<GameObject>();
        }

        public void Destroy()
        {
            // Spots are freed with DestroyImmediate, while the mesh and material below use
            // Destroy, which frees them at the end of the frame.
            int max = _spotter.Count;
            for (int i = 0; i < max; i++)
            {
                GameObject.DestroyImmediate(_spotter[i]);
                _spotter[i] = null;
            }

            _spotter.Clear();
            // With the list set to null, Clear and SetBetPointData can't be used after Destroy.
            _spotter = null;

            if (null != _mesh)
            {
                GameObject.Destroy(_mesh);
                _mesh = null;
            }
            if (null != _material)
            {
                GameObject.Destroy(_material);
                _material = null;
            }
        }

        public void Update()
        {
            // No speed factor here: the phase grows by one radian per second, so one pulse takes
            // pi, about 3.14 seconds.
            _animationTimeCount += Time.deltaTime;
            float colorAlphaRange = ColorAlphaMax - ColorAlphaMin;
            
            // Reads the shared material, so SetBetPointData must have run at least once before the
            // first Update; only the alpha is replaced, and RGB stays as set there.
            Color color = _material.color;
            // Example: a range of 0.9 gives alpha 0.1 when sin is 0 and 1.0 when |sin| is 1.
            color.a = MathHelper.Abs(Mathf.Sin(_animationTimeCount) * colorAlphaRange) + ColorAlphaMin;
            _material.color = color;
        }

        public void Clear()
        {
            // Walks backward so RemoveAt never shifts an item that is still to be visited.
            for (int i = _spotter.Count-1; 0 <= i; i--)
            {
                GameObject.DestroyImmediate(_spotter[i]);
                _spotter[i] = null;
                _spotter.RemoveAt(i);
            }

            // The flags are reset as well, but the mesh and material are kept for the next
            // SetBetPointData to reuse.
            for (int i = 0; i < _spottedNumber.Length; i++)
            {
                _spottedNumber[i] = false;
            }
        }

        /// <summary>
        /// Adds to whatever is already shown: without a Clear first, earlier spots remain, and
        /// numbers whose flags are still set get a second spot.
        /// </summary>
        public void SetBetPointData(List<RouletteBetChip>[][] betPoint)
        {
            // 一応生成確認
            if (null == _mesh)
            {
                // メッシュの作成
                _mesh = new Mesh();
                // A 0.1 by 0.1 square in the XZ plane with a corner at the local origin, built
                // once and shared by every spot.
                _mesh.vertices = new Vector3[] 
				{
					new Vector3(0, 0, 0.1f),
					new Vector3(0.1f, 0, 0.1f),
					new Vector3(0, 0, 0),
					new Vector3(0.1f, 0, 0)
				};
                _mesh.triangles = new int[] 
				{
					0,
					1, 
					2,
					2,
					1,
					3
				};

                _mesh.RecalculateNormals();
                _mesh.RecalculateBounds();
                _mesh.Optimize();
            }

            if (null == _material)
            {
                // ”発光”マテリアル作成
                _material = new Material(ShaderManager.Find("Briletro/Effect/Unlit/Alpha"));
            }
            // Set on each call. Color32(128, 255, 128, 150) is roughly (0.5, 1.0, 0.5, 0.59) as a
            // float Color, though Update soon overwrites the alpha.
            _material.color = new Color32(128, 255, 128, 150);

            // どこの位置をスポットすればいいのか判定を取る
            CheckSpottedNumberByBetPointList(betPoint);

            for (int i = 0; i < _spottedNumber.Length; i++)
            {
                // One spot per flagged number; zero can be flagged only by a Single bet.
                if (_spottedNumber[i])
                {
                    // スポット生成
                    GameObject spot = new GameObject();
                    spot.layer = (int)GameObjectLayerDefinition.BallAndNumber;
                    spot.transform.SetParent(_rootObject.transform);

                    MeshRenderer renderer = spot.AddComponent<MeshRenderer>();
                    // sharedMaterial and sharedMesh keep one instance for all spots, which lets
                    // Update animate them together and Destroy free each of them once.
                    renderer.sharedMaterial = _material;

                    MeshFilter filter = spot.AddComponent<MeshFilter>();
                    filter.sharedMesh = _mesh;

                    int num = 0;
                    // Finds the number's slot in the wheel order; a number missing from the table
                    // keeps slot 0.
                    for (int j = 0; j < 37; j++)
                    {
                        if (RouletteUtility.EUROPEAN_STYLE_LINE[j] == i)
                        {
                            num = j;
                            break;
                        }
                    }

                    // Slot times 360/37, about 9.73 degrees per pocket, then turned by 180
                    // degrees.
                    float rotateAngle = 360f / 37f * num;
                    rotateAngle -= 180.0f;

                    // The position uses the angle minus 4.864865, which is half of 360/37, so it
                    // sits half a pocket away from the rotation angle. Example, slot 1: the angle
                    // is −170.27, the position angle is −175.14, giving x ≈ −0.053 and z ≈ −0.628
                    // at height 0.2.
                    spot.transform.localPosition = new Vector3(
                                                        DistanceFromRouletteModelCenter * Mathf.Sin(Mathf.Deg2Rad * (rotateAngle - 4.864865f)),
                                                        0.2f,
                                                        DistanceFromRouletteModelCenter * Mathf.Cos(Mathf.Deg2Rad * (rotateAngle - 4.864865f)));
                    // The square turns about Y by the unshifted angle, pivoting on its corner at
                    // the local origin.
                    spot.transform.localEulerAngles = new Vector3(0, rotateAngle, 0);

                    _spotter.Add(spot);
                }
            }
        }

        // ベットポイントの情報をもとに、スポットをあてる番号をチェック
        private void CheckSpottedNumberByBetPointList(List<RouletteBetChip>[][] betPointData)
        {
            // betPointData[r][k] holds the chips on bet index k of rule r + 1; a non-empty list
            // means that bet is placed.
            for (int betRuleIndex = 0; betRuleIndex < betPointData.Length; betRuleIndex++)
            {
                for (int betIndexIndex = 0; betIndexIndex < betPointData[betRuleIndex].Length; betIndexIndex++)
                {
                    if (betPointData[betRuleIndex][betIndexIndex].Count != 0)
                    {
                        // Row 0 maps to BettingRule value 1, so the enum's value 0 has no row.
                        BettingRule rule = (BettingRule)(betRuleIndex + 1);

                        // BettingRule ベットルール
                        switch (rule)
                        {
                            case BettingRule.Red: // 赤

                                // Outside bets flag the numbers from 1 to 36 that match the rule,
                                // so zero never comes from them.
                                for (int i = 1; i < 37; i++)
                                {
                                    // The !_spottedNumber test only avoids rewriting true; the
                                    // result is the union over all placed bets.
                                    if (RouletteUtility.IsRed(i) && !_spottedNumber[i])
                                    {
                                        _spottedNumber[i] = true;
                                    }
                                }
                                break;

                            case BettingRule.Black: // 黒
                                for (int i = 1; i < 37; i++)
                                {
                                    if (!RouletteUtility.IsRed(i) && !_spottedNumber[i])
                                    {
                                        _spottedNumber[i] = true;
                                    }
                                }
                                break;

                            case BettingRule.Odd: // 奇数
                                for (int i = 1; i < 37; i++)
                                {
                                    if (RouletteUtility.IsOdd(i) && !_spottedNumber[i])
                                    {
                                        _spottedNumber[i] = true;
                                    }
                                }
                                break;

                            case BettingRule.Even: // 偶数
                                // Even here and Low below are taken as complements within 1 to 36.
                                for (int i = 1; i < 37; i++)
                                {
                                    if (!RouletteUtility.IsOdd(i) && !_spottedNumber[i])
                                    {
                                        _spottedNumber[i] = true;
                                    }
                                }
                                break;

                            case BettingRule.High: // 高い
                                for (int i = 1; i < 37; i++)
                                {
                                    if (RouletteUtility.IsHigh(i) && !_spottedNumber[i])
                                    {
                                        _spottedNumber[i] = true;
                                    }
                                }
                                break;

                            case BettingRule.Low: // 低い
                                for (int i = 1; i < 37; i++)
                                {
                                    if (!RouletteUtility.IsHigh(i) && !_spottedNumber[i])
                                    {
                                        _spottedNumber[i] = true;
                                    }
                                }
                                break;

                            case BettingRule.DozenFirst: // １列
                                for (int i = 1; i < 37; i++)
                                {
                                    if (RouletteUtility.IsDozenFirst(i) && !_spottedNumber[i])
                                    {
                                        _spottedNumber[i] = true;
                                    }
                                }
                                break;

                            case BettingRule.DozenSecond: // ２列
                                for (int i = 1; i < 37; i++)
                                {
                                    if (RouletteUtility.IsDozenSecond(i) && !_spottedNumber[i])
                                    {
                                        _spottedNumber[i] = true;
                                    }
                                }
                                break;

                            case BettingRule.DozenThird: // ３列
                                for (int i = 1; i < 37; i++)
                                {
                                    if (RouletteUtility.IsDozenThird(i) && !_spottedNumber[i])
                                    {
                                        _spottedNumber[i] = true;
                                    }
                                }
                                break;

                            case BettingRule.ColumnLeft:// 左横
                                for (int i = 1; i < 37; i++)
                                {
                                    if (RouletteUtility.IsColumnLeft(i) && !_spottedNumber[i])
                                    {
                                        _spottedNumber[i] = true;
                                    }
                                }
                                break;

                            case BettingRule.ColumnCenter:// 中央横
                                for (int i = 1; i < 37; i++)
                                {
                                    if (RouletteUtility.IsColumnCenter(i) && !_spottedNumber[i])
                                    {
                                        _spottedNumber[i] = true;
                                    }
                                }
                                break;

                            case BettingRule.ColumnRight:// 右横
                                for (int i = 1; i < 37; i++)
                                {
                                    if (RouletteUtility.IsColumnRight(i) && !_spottedNumber[i])
                                    {
                                        _spottedNumber[i] = true;
                                    }
                                }
                                break;

                            case BettingRule.Line: // ライン
                                // Inside bets pass their bet index to a RouletteUtility membership
                                // test, checked for each number from 1 to 36.
                                for (int i = 1; i < 37; i++)
                                {
                                    if (RouletteUtility.IsInLine(betIndexIndex, i) && !_spottedNumber[i])
                                    {
                                        _spottedNumber[i] = true;
                                    }
                                }
                                break;

                            case BettingRule.Corner: // コーナー
                                for (int i = 1; i < 37; i++)
                                {
                                    if (RouletteUtility.IsInCorner(betIndexIndex, i) && !_spottedNumber[i])
                                    {
                                        _spottedNumber[i] = true;
                                    }
                                }
                                break;

                            case BettingRule.Street: // ストリート
                                for (int i = 1; i < 37; i++)
                                {
                                    if (RouletteUtility.IsInStreet(betIndexIndex, i) && !_spottedNumber[i])
                                    {
                                        _spottedNumber[i] = true;
                                    }
                                }
                                break;

                            case BettingRule.VerticalSplit: // 縦分割
                                for (int i = 1; i < 37; i++)
                                {
                                    if (RouletteUtility.IsInVerticalSplit(betIndexIndex, i) && !_spottedNumber[i])
                                    {
                                        _spottedNumber[i] = true;
                                    }
                                }
                                break;

                            case BettingRule.HorizontalSplit: // 横分割
                                for (int i = 1; i < 37; i++)
                                {
                                    if (RouletteUtility.IsInHorizontalSplit(betIndexIndex, i) && !_spottedNumber[i])
                                    {
                                        _spottedNumber[i] = true;
                                    }
                                }
                                break;

                            case BettingRule.Single: // １点
                                // Single uses the bet index directly as the number, which makes it
                                // the only way to flag 0.
                                if (!_spottedNumber[betIndexIndex])
                                {
                                    _spottedNumber[betIndexIndex] = true;
                                }
                                break;
                        }
                    }
                }
            }
        }
    }
}
