/*
 * Queues async requests and, on each Update, advances only the first _parallelCount of them,
 * removing each that reports done.
 */
using System.Collections.Generic;

namespace Briletro
{
    public class RequestAsyncList
    {
        List<IRequestAsync> _asyncList = new List<IRequestAsync>();
        int _parallelCount = 2;

        public void Update()
        {
            for (var i = 0; i < _asyncList.Count; i++)
            {
                if (i >= _parallelCount)
                {
                    break;
                }

                var ra = _asyncList[i];
                var isDone = ra.Update();
                if (isDone)
                {
                    // After a removal the next entry shifts into slot i, and i-- updates it in
                    // this pass: with limit 2 and [A, B, C], A done means B and C both update.
                    _asyncList.RemoveAt(i);
                    i--;
                }
            }
        }

        public void Add(IRequestAsync req)
        {
            _asyncList.Add(req);
        }

        public void SetParallelCount(int count)
        {
            this._parallelCount = count;
        }
    }

}
