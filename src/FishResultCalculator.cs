/*
 * Turns a fishing drop into a reward type and, for fish, into a size. SetRewardId sorts the drop
 * into miss, enemy, treasure or fish, and for a fish loads its size range from master data. It
 * also resets cheer, leftHittingTime, gapX and gapY, so the caller must set these after it.
 * CalcSize blends a fixed base rate toward a random luck rate, weighted by timing and aim.
 * ApplyPostBuff reuses the rates from the last CalcSize and applies the cheer bonus without
 * drawing new luck.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Briletro
{
      public class FishResultCalculator
      {
            /// <summary>
            /// Empty covers a miss or an empty reward list, Treasure an item that is missing or not
            /// a fish, and None a fish item whose fish record is missing.
            /// </summary>
            public enum RewardType{
                None,
                Fish,
                Treasure,
                Enemy,
                Empty,
            };
            public FieldContext _fieldContext;
            public FishingUtil.FishSizeRank sizeRank;
            public FishingUtil.SpeciesSizeRank speciesSize;
            public int rarity; //レアリティ
            public ItemAwakenType awakenType;
            public int enemyId;
            public int avatarId;
            public float fishSizeDefault; //基本サイズ
            float fishSizeMin; //最小サイズ
            float fishSizeMax; //最大サイズ

            //返還用
            int fishSizeMinmm; //最小サイズ
            int fishSizeMaxmm; //最大サイズ
            public string fishName;

            //buff
            public int cheer;

            //計算用
            public float hittingTime;
            public float leftHittingTime;
            public float gapX;
            public float gapY;
            /// <summary>
            /// These rates are kept between CalcSize and ApplyPostBuff, so ApplyPostBuff only gives
            /// a meaningful result after CalcSize has run for the same catch.
            /// </summary>
            float BaseRate = 0;
            float LuckRate = 0;
            float timeRate = 0;
            float AimRate = 0;
            float ResultRate = 0;
            public RewardType rewardType;

            public FishResultCalculator()
            {
            }
            
            public void SetRewardId(FishingDropData drop, MasterDatas masterDatas){
                  rarity = 1; 
                  awakenType = ItemAwakenType.None;
                  cheer = 0;
                  leftHittingTime = 0f; //闇スポットライト用
                  // The large default offsets lower AimRate. On a 1920x1080 screen, 1 - 1998/3000
                  // gives about 0.33 unless the caller sets real gaps.
                  gapX = 999; //spot
                  gapY = 999; //spot
                  
                  // ドロップ判定
                  if (drop.dropCategory == FishingDropCategory.Miss)
                  {
                    rewardType = RewardType.Empty;
                    return;
                  }

                  // モンスター判定
                  if (drop.dropCategory == FishingDropCategory.Enemy) {
                    rewardType = RewardType.Enemy;
                    enemyId = drop.rewardId;
                    return;
                  }

                  //獲得
                  int fishingRewardId = drop.rewardId;
                  List<FishingRewardData> rewardList = masterDatas.masterFishingRewardData.GetListByFishingRewardId(fishingRewardId);
                  if(rewardList == null){
                    rewardType = RewardType.Empty;
                    return; // それ以外で魚でない場合は、計算しない
                  }
                  if(rewardList.Count == 0){
                    rewardType = RewardType.Empty;
                    return; // それ以外で魚でない場合は、計算しない
                  }
                  // Only the first reward row is used, even when the list holds more.
                  FishingRewardData fishingRewardData = rewardList[0];
                  ItemData itemData = masterDatas.masterItemData.GetById(fishingRewardData.rewardItemId);
                  if(itemData == null){
                        // Rarity and awakenType keep their reset values here, because they are
                        // copied only after the item is found.
                        rewardType = RewardType.Treasure;
                        return;
                  }

                  rarity = itemData.rareRank;
                  awakenType = itemData.awakenType;
                  fishName = itemData.name;
                  // Only the first item effect is checked. Any other effect type counts as
                  // treasure.
                  if(itemData.itemEffects[0].type != CommandEffectType.Fish){
                        rewardType = RewardType.Treasure;
                        return; // それ以外で魚でない場合は、計算しない
                  }
                  int fishId = itemData.itemEffects [0].value1;
                  FishData fishData = masterDatas.masterFishData.GetById (fishId);
                  if(fishData == null){
                        rewardType = RewardType.None;
                        return; // それ以外で魚でない場合は、計算しない
                  }
                  fishName = fishData.name;
                  fishSizeDefault = fishData.baseSize;
                  fishSizeMin = fishData.minSize; 
                  fishSizeMax = fishData.maxSize; 
                  fishSizeMinmm = fishData.minSize; 
                  fishSizeMaxmm = fishData.maxSize; 
                  avatarId = fishData.avatarId;

                  // Gives the base size's position within the min–max range. For min 10, max 50
                  // and base 20, this is (20-10)/40 = 0.25.
                  BaseRate = (fishSizeDefault - fishSizeMin) / (fishSizeMax - fishSizeMin);//初期値
                  speciesSize = FishingUtil.SpeciesSizeRank.Small;
                  rarity = fishData.rareRank;
                  // A fish reward always drops the item's awaken type and takes its rarity from
                  // the fish record.
                  awakenType = ItemAwakenType.None;
                  rewardType = RewardType.Fish;    

            }//CalcSizeの前に実行


            public float CalcSize(){
                  // Averaging two uniform draws gives a triangular spread that peaks at 0.5, so
                  // extreme luck values are rarer than middle ones.
                  LuckRate = ( UnityEngine.Random.Range(0f, 1f) + UnityEngine.Random.Range(0f, 1f)) / 2f; // 横幅100の数直線上でランダムな座標(答え)を決める

                  //判定バー時間/時間
                  float buffertime = 0.1f;
                  // The 0.1 buffer keeps the weight above zero when no hit time is left. For
                  // hittingTime 2 and leftHittingTime 0.5, the weight is 0.6/2 = 0.3.
                  timeRate = (leftHittingTime + buffertime)/ hittingTime;
                  if(timeRate > 1f){
                    timeRate = 1f;
                  }

                  // plaeyrPosix - fishPosixが近づくほど、0f -> 1f
                  AimRate = 1f - ( MathHelper.Abs(gapX) + MathHelper.Abs(gapY) ) / ( Screen.width + Screen.height );
                  if(AimRate > 1f){
                    AimRate = 1f;
                  }
                  if(AimRate < 0f){
                    AimRate = 0f;
                  }

                  // Moves from BaseRate toward LuckRate by the fraction timeRate*AimRate. For base
                  // 0.25, luck 0.75, time 0.5 and aim 0.8, this gives 0.25 + 0.5*0.4 = 0.45.
                  ResultRate = BaseRate + (LuckRate - BaseRate) * timeRate * AimRate; 
                  
                  if(ResultRate > 1f){
                    ResultRate = 1f;
                  }
                  if(ResultRate < 0f){
                    ResultRate = 0f;
                  }

                  // Maps the rate back into the size range. Continuing the example, 10 + 0.45*40 =
                  // 28.
                  float fishSizef = fishSizeMin + ResultRate  * (fishSizeMax - fishSizeMin);
                  // The size is truncated to an int before ranking, so 28.9 is ranked as 28.
                  sizeRank = FishingUtil.CalcSizeRankLarge((int)fishSizef, fishSizeMinmm, fishSizeMaxmm); 
                  speciesSize = FishingUtil.CalcSpeciesSizeRank((int)fishSizef); 

                  return fishSizef; 
            }
            /// <summary>
            /// Cheer multiplies the blend weight by 1.1. In the example above, 0.25 + 0.5*0.4*1.1 =
            /// 0.47 gives size 28.8. speciesSize is not recomputed here.
            /// </summary>
            public float ApplyPostBuff(){
                  float cheerRate = 1;
                  if(cheer > 0){
                    cheerRate = 1.10f; 
                  }
                  ResultRate = BaseRate + ((LuckRate - BaseRate) * timeRate * AimRate * cheerRate); 
                  if(ResultRate > 1f){
                    ResultRate = 1f; //上限決める
                  }
                  if(ResultRate < 0f){
                    ResultRate = 0f;
                  }

                  float fishSizef = fishSizeMin + ResultRate  * (fishSizeMax - fishSizeMin);
                  sizeRank = FishingUtil.CalcSizeRankLarge((int)fishSizef, fishSizeMinmm, fishSizeMaxmm); 
                  return fishSizef; 
            }
      }     
}
