/*
 * Holds one mission entry. canReceive is true only when progress has reached the target and the
 * reward has not been received.
 */
using UnityEngine;
using Briletro;

namespace Briletro
{
  public class UIMissionItemData
  {
    public int allIndex;
    public MissionProgressData progressData;
    public int limitMinute;

    /// <summary>
    /// There are three reward slots, each null until assigned.
    /// </summary>
    public ItemData[] rewardItemDatas = new ItemData[3];

    public bool canReceive()
    {
      return progressData.count >= progressData.targetCount && !progressData.received;
    }
  }
}
