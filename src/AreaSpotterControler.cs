/*
 * Builds and drives a group of flat highlight quads that mark each betting area won by a roulette
 * result. ShowHitArea appends one RouletteHitAreaSpotter per winning area and tints only the ones
 * it has just added. Update advances their alpha pulse by the frame delta. Destroy releases them
 * all and empties the list so it can be filled again.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Briletro
{
    public class AreaSpotterControler
    {
        /// <summary>
        /// Grows across ShowHitArea calls; only Destroy empties it.
        /// </summary>
        List<RouletteHitAreaSpotter> _spotter;

        public AreaSpotterControler()
        {
            _spotter = new List<RouletteHitAreaSpotter>();
        }

        public void Update()
        {
            float time = Time.deltaTime;
            // Passes the frame delta to Update(float), which pulses alpha on each spotter's own
            // object and does not draw the per-number copies.
            for (int i = 0, max = _spotter.Count; i < max; i++)
            {
                _spotter[i].Update(time);
            }
        }

        public void ShowHitArea(int rouletteResult, Color32 color)
        {
            // Count taken before adding, so the colour loop below tints only this call's spotters
            // and leaves earlier ones as they were.
            int len = _spotter.Count;

            // Result 0 gets only the Single spotter. A result from 1 to 36 also gets colour,
            // parity, high/low, dozen and column areas, six spotters in all.
            if (0 != rouletteResult)
            {
                if (RouletteUtility.IsRed(rouletteResult))
                {
                    _spotter.Add(new RouletteHitAreaSpotter(BettingRule.Red, 0));
                }
                else
                {
                    _spotter.Add(new RouletteHitAreaSpotter(BettingRule.Black, 0));
                }

                if (RouletteUtility.IsOdd(rouletteResult))
                {
                    _spotter.Add(new RouletteHitAreaSpotter(BettingRule.Odd, 0));
                }
                else
                {
                    _spotter.Add(new RouletteHitAreaSpotter(BettingRule.Even, 0));
                }

                if (RouletteUtility.IsHigh(rouletteResult))
                {
                    _spotter.Add(new RouletteHitAreaSpotter(BettingRule.High, 0));
                }
                else
                {
                    _spotter.Add(new RouletteHitAreaSpotter(BettingRule.Low, 0));
                }

                if (1 <= rouletteResult && rouletteResult <= 12)
                {
                    _spotter.Add(new RouletteHitAreaSpotter(BettingRule.DozenFirst, 0));
                }
                else if (rouletteResult <= 24)
                {
                    _spotter.Add(new RouletteHitAreaSpotter(BettingRule.DozenSecond, 0));
                }
                else
                {
                    _spotter.Add(new RouletteHitAreaSpotter(BettingRule.DozenThird, 0));
                }

                // Example: 14 % 3 is 2, so ColumnCenter; 14 also falls in the 13–24 branch above,
                // so DozenSecond.
                int remainder = rouletteResult % 3;
                if (remainder == 2)
                {
                    _spotter.Add(new RouletteHitAreaSpotter(BettingRule.ColumnCenter, 0));
                }
                else if (remainder == 1)
                {
                    _spotter.Add(new RouletteHitAreaSpotter(BettingRule.ColumnLeft, 0));
                }
                else if (remainder == 0)
                {
                    _spotter.Add(new RouletteHitAreaSpotter(BettingRule.ColumnRight, 0));
                }
            }

            _spotter.Add(new RouletteHitAreaSpotter(BettingRule.Single, rouletteResult));

            for (int i = len; i < _spotter.Count; i++)
            {
                _spotter[i].SetColor(color);
            }
        }

        public void Destroy()
        {
            for (int i = 0, max = _spotter.Count; i < max; i++)
            {
                _spotter[i].Destroy();
            }
            _spotter.Clear();
        }
    }
}
