/*
 * Keeps a list of LuckyTreeEggHistoryVo records, appending each record only once, and creates the
 * first record lazily when Vo is read.
 */
using System;
using System.Collections.Generic;
using FrameWork;
using AppSettings;
using System.Linq;

namespace Monster
{
    public class LuckyTreeEggHistoryModel : Model<LuckyTreeEggHistoryModel>
    {
        private LuckyTreeEggHistoryModel()
            : base()
        {
            hisList = new List<LuckyTreeEggHistoryVo>();
        }

        public List<LuckyTreeEggHistoryVo> hisList;
        public void addData(LuckyTreeEggHistoryVo data)
        {
            // Duplicates, as judged by List.Contains, are skipped, so adding the same record twice
            // leaves one entry.
            if (!hisList.Contains(data))
            {
                hisList.Add(data);
            }
        }
        public LuckyTreeEggHistoryVo Vo
        {
            get
            {
                // Vo never returns null because an empty record is created on first access.
                if (_firstVo == null)
                {
                    _firstVo = new LuckyTreeEggHistoryVo();
                }
                return _firstVo as LuckyTreeEggHistoryVo;
            }
        }
    }
}
