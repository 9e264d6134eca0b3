/*
 * Keeps four fixed player slots and maps character IDs to slots; each slot is a
 * LegacyUIRoulettePlayerInfo built with its slot index. EnterPlayer fills or refreshes slots from
 * a player list, and ExitPlayer empties one. The other methods either pass a call on to the slots
 * or read one slot by index.
 */
using UnityEngine;

namespace Briletro
{
    public class RoulettePlayerInfo
    {
        public const int PlayerNumMax = 4;

        LegacyUIRoulettePlayerInfo[] _playerInfo;

        public RoulettePlayerInfo(UICanvas uiCanvas, LegacyUICreator uiCreator, FieldMessageResource message, CasinoUIResourceCache uiResource)
        {
            _playerInfo = new LegacyUIRoulettePlayerInfo[PlayerNumMax];
            for (int i = 0; i < PlayerNumMax; i++)
            {
                _playerInfo[i] = new LegacyUIRoulettePlayerInfo(uiCanvas, uiCreator, message, uiResource, i);
            }
        }

        public void Update()
        {
            // Empty slots are skipped, whereas LocateObject, SetVisiable and Destroy below reach
            // all four.
            for (int i = 0; i < PlayerNumMax; i++)
            {
                if (!_playerInfo[i].GetIsEmpty())
                {
                    _playerInfo[i].Update();
                }
            }
        }

        public void Destroy()
        {
            for (int i = 0; i < PlayerNumMax; i++)
            {
                _playerInfo[i].Destroy();
                // The slots are nulled, so any later call on this object would hit null entries.
                _playerInfo[i] = null;
            }
        }

        public void LocateObject()
        {
            for (int i = 0; i < PlayerNumMax; i++)
            {
                _playerInfo[i].LocateObjects();
            }
        }

        public void SetVisiable(bool b)
        {
            for (int i = 0; i < PlayerNumMax; i++)
            {
                _playerInfo[i].SetVisiable(b);
            }
        }

        public void ResetMedalUseNum()
        {
            for (int i = 0; i < PlayerNumMax; i++)
            {
                if (!_playerInfo[i].GetIsEmpty())
                {
                    _playerInfo[i].ResetMedalUseNum();
                }
            }
        }

        public void EnterPlayer(CasinoRoulettePlayerParameter[] playerInfo, SaveData saveData)
        {
            int num = playerInfo.Length;
            // Example: slots [A, empty, B, empty] and list [B, C] refresh slot 2 with B and put C
            // in slot 1, the first empty one.
            for (int i = 0; i < num; i++)
            {
                if (IsNewPlayer(playerInfo[i].characterId))
                {
                    int index = GetEmptyIndex();

                    if (-1 == index)
                    {
                        // Returns here when all four slots are taken, so this entry and every
                        // later one in the list are dropped, not just skipped.
                        return;
                    }

                    _playerInfo[index].SetPlayerInfo(playerInfo[i]);
                }
                else
                {
                    // An existing player keeps its slot and only has its data refreshed.
                    int index = GetIndexByCharacterID(playerInfo[i].characterId);

                    if (-1 == index)
                    {
                        return;
                    }

                    _playerInfo[index].SetPlayerInfo(playerInfo[i]);
                }
            }
        }

        public void ExitPlayer(int characterID)
        {
            int index = GetIndexByCharacterID(characterID);

            // An unknown ID is ignored.
            if (-1 != index)
            {
                _playerInfo[index].SetEmpty();
            }
        }

        public void SetMedalNumByCharacterID(int characterID, int medalNum)
        {
            int index = GetIndexByCharacterID(characterID);

            if (-1 != index)
            {
                // The medal count goes to the slot holding that character; an unknown ID changes
                // nothing.
                _playerInfo[index].SetMedalNum(medalNum);
            }
        }

        public int GetMedalNumByIndex(int index)
        {
            // There is no range check, so index must be 0 to 3, as for the other ByIndex getters.
            return _playerInfo[index].GetMedalNum();
        }

        private bool IsNewPlayer(int characterID)
        {
            bool ret = true;

            // Scans all slots without stopping; the result is the same as breaking at the first
            // match.
            for (int i = 0; i < PlayerNumMax; i++)
            {
                if (characterID == _playerInfo[i].GetCharacterID())
                {
                    ret = false;
                }
            }

            return ret;
        }

        private int GetEmptyIndex()
        {
            int emptyIndex = -1;

            // 空きを探す
            for (int i = 0; i < PlayerNumMax; i++)
            {
                // The first empty slot wins, so slots fill from index 0 upward.
                if (_playerInfo[i].GetIsEmpty())
                {
                    emptyIndex = i;
                    break;
                }
            }

            return emptyIndex;
        }

        public int GetIndexByCharacterID(int characterID)
        {
            int retIndex = -1;

            for (int i = 0; i < PlayerNumMax; i++)
            {
                // Compares against every slot's ID, empty slots included, and returns the lowest
                // matching index or -1.
                if (characterID == _playerInfo[i].GetCharacterID())
                {
                    retIndex = i;
                    break;
                }
            }

            return retIndex;
        }

        public int GetCharacterIDByIndex(int index)
        {
            return _playerInfo[index].GetCharacterID();
        }

        public int GetPositionIDByIndex(int index)
        {
            return _playerInfo[index].GetPositionID();
        }

        public Vector2 GetPositionByIndex(int index)
        {
            return _playerInfo[index].GetPosition();
        }
        public Vector3 GetWorldPositionByIndex(int index)
        {
            return _playerInfo[index].GetWorldPosition();
        }
    }
}
