/*
 * Bundles character creation inputs in a struct; copying it shares the same arrays, and a default
 * instance holds null arrays.
 */
using UnityEngine;

namespace Briletro
{
  public struct CharaCreateParam
  {
    public int[] animationGroup;
    public string[] animationNames;
    public Object[] animations;
    public CharacterCreatePartsData[] faces;
    public CharacterCreatePartsData[] hairs;
    public CharacterCreatePartsData[] frontHairs;
    public CharacterCreatePartsData[] backHairs;
    public CharacterCreatePartsData[] addHairs;
    public CharacterCreatePartsData[] tops;
    public CharacterCreatePartsData[] bottoms;
    public HumanAvatarData avatarData;
  }
}
