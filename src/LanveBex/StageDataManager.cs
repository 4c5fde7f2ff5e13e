/*
 * Keeps the stage layout data and the player's saved progress: stage status, fail counts and
 * coins. Each progress method reads its dictionary through DataSerializer, changes it and writes
 * it back under its DataKeys key, so no progress is cached in the object. Stage layouts live only
 * in stageDataDict, filled by LoadData from saved data or a download. LoadData must therefore
 * complete before the floor and stage-count methods are called. Clears and fails also push results
 * to GameCenter, and coin changes refresh the on-screen coin label.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace LanveBex
{
    /// <summary>
    /// ステージにして再生成されるのを回避するため、manager化
    /// </summary>
    public class StageDataManager
    {
        /// <summary>
        /// Maps a stage number written as a string, such as "3", to that stage's entries, each a
        /// list of row strings. Entries 0 and 1 are the normal stage and entries 2 and 3 are the
        /// extra stage.
        /// </summary>
        private Dictionary<string, List<List<string>>> stageDataDict;
        private static StageDataManager _instance;

        public StageDataManager()
        {
        }

        /// <summary>
        /// Creates the single instance on first access and returns that same object from then on.
        /// </summary>
        public static StageDataManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new StageDataManager();
                }

                return _instance;
            }
        }

        public bool HasExtraStage(int stage)
        {
            // Throws if the stage key has not been loaded.
            return stageDataDict[stage.ToString()].Count > 2;
        }

        public List<List<string>> GetStageFloors(int stage)
        {
            // Needs at least two entries for the stage, or GetRange throws.
            return stageDataDict[stage.ToString()].GetRange(0, 2);
        }

        public List<List<string>> GetExtraStageFloors(int stage)
        {
            // Needs at least four entries for the stage, or GetRange throws.
            return stageDataDict[stage.ToString()].GetRange(2, 2);
        }

        public int GetStageCount()
        {
            return stageDataDict.Count;
        }

        /// <summary>
        /// Marks the stage cleared and unlocks up to the next three stages, stopping at the loaded
        /// stage count. Example: clearing stage 5 of 6 sets 5 to Clear and unlocks 6, then stops at
        /// 7. Pass false for enableGameCenter to skip the GameCenter reports.
        /// </summary>
        public void ClearStage(int stage, bool enableGameCenter = true)
        {
            var stageStatusDict = DataSerializer.GetData<Dictionary<int, StageStatus>>(DataKeys.StageStatus.ToString());
            // No saved statuses yet, so the method starts from an empty map.
            if (stageStatusDict == null)
            {
                stageStatusDict = new Dictionary<int, StageStatus>();
            }

            stageStatusDict[stage] = StageStatus.Clear;
            for (var nextStage = stage + 1; nextStage <= stage + 3; nextStage++)
            {
                if (nextStage > GetStageCount())
                {
                    break;
                }

                // Only missing or Lock entries are raised to UnLock, so a stage that is already
                // Clear stays Clear.
                if (!stageStatusDict.ContainsKey(nextStage) || stageStatusDict[nextStage] == StageStatus.Lock)
                {
                    stageStatusDict[nextStage] = StageStatus.UnLock;
                }
            }

            DataSerializer.SetData(DataKeys.StageStatus.ToString(), stageStatusDict);

            if (enableGameCenter)
            {
                GameCenter.CheckAndReportAchievement();
                GameCenter.CheckAndReportRanking(true);
            }
        }

        /// <summary>
        /// Changes a missing or locked stage to UnLock and leaves a cleared stage as it is.
        /// </summary>
        public void UnlockStage(int stage)
        {
            var stageStatusDict = DataSerializer.GetData<Dictionary<int, StageStatus>>(DataKeys.StageStatus.ToString());
            if (stageStatusDict == null)
            {
                stageStatusDict = new Dictionary<int, StageStatus>();
            }

            if (!stageStatusDict.ContainsKey(stage) || stageStatusDict[stage] == StageStatus.Lock)
            {
                stageStatusDict[stage] = StageStatus.UnLock;
            }

            DataSerializer.SetData(DataKeys.StageStatus.ToString(), stageStatusDict);
        }

        /// <summary>
        /// For each given stage that is saved as Clear, the next three stages are unlocked. Stages
        /// that are missing or not cleared are skipped. All changes are written in one save at the
        /// end.
        /// </summary>
        public void CheckAndUnlockStage(params int[] checkStages)
        {
            var stageStatusDict = DataSerializer.GetData<Dictionary<int, StageStatus>>(DataKeys.StageStatus.ToString());
            if (stageStatusDict == null)
            {
                stageStatusDict = new Dictionary<int, StageStatus>();
            }

            foreach (var stage in checkStages)
            {
                if (!stageStatusDict.ContainsKey(stage) || stageStatusDict[stage] != StageStatus.Clear)
                {
                    continue;
                }

                for (var nextStage = stage + 1; nextStage <= stage + 3; nextStage++)
                {
                    if (!stageStatusDict.ContainsKey(nextStage) || stageStatusDict[nextStage] == StageStatus.Lock)
                    {
                        stageStatusDict[nextStage] = StageStatus.UnLock;
                    }
                }
            }

            DataSerializer.SetData(DataKeys.StageStatus.ToString(), stageStatusDict);
        }

        /// <summary>
        /// A stage with no saved entry counts as locked, except stage 1 and below, which count as
        /// unlocked. With nothing saved, stage 1 gives UnLock and stage 2 gives Lock.
        /// </summary>
        public StageStatus GetStageStatus(int stage)
        {
            var defaultStatus = StageStatus.Lock;
            if (stage <= 1)
            {
                defaultStatus = StageStatus.UnLock;
            }

            var stageStatusDict = DataSerializer.GetData<Dictionary<int, StageStatus>>(DataKeys.StageStatus.ToString());

            if (stageStatusDict == null || !stageStatusDict.ContainsKey(stage))
            {
                return defaultStatus;
            }

            return stageStatusDict[stage];
        }

        /// <summary>
        /// Counts the saved entries that are Clear, or returns 0 when nothing is saved.
        /// </summary>
        public int GetClearedStageCount()
        {
            var stageStatusDict = DataSerializer.GetData<Dictionary<int, StageStatus>>(DataKeys.StageStatus.ToString());

            if (stageStatusDict == null)
            {
                return 0;
            }

            return stageStatusDict.Count(pair => pair.Value == StageStatus.Clear);
        }

        /// <summary>
        /// Adds one to both the total fail count and this stage's fail count, saves them, and then
        /// reports to GameCenter with false where ClearStage passes true.
        /// </summary>
        public void FailStage(int stage)
        {
            DataSerializer.SetData(DataKeys.TotalFailCount.ToString(), GetTotalFailCount() + 1);
            var stageFailCountDict = DataSerializer.GetData<Dictionary<int, int>>(DataKeys.StageFailCount.ToString());
            if (stageFailCountDict == null)
            {
                stageFailCountDict = new Dictionary<int, int>();
            }

            if (!stageFailCountDict.ContainsKey(stage))
            {
                stageFailCountDict[stage] = 0;
            }

            stageFailCountDict[stage]++;
            DataSerializer.SetData(DataKeys.StageFailCount.ToString(), stageFailCountDict);
            GameCenter.CheckAndReportAchievement();
            GameCenter.CheckAndReportRanking(false);
        }

        /// <summary>
        /// Returns 0 when no fail counts are saved or this stage has none.
        /// </summary>
        public int GetFailedCount(int stage)
        {
            var stageFailCountDict = DataSerializer.GetData<Dictionary<int, int>>(DataKeys.StageFailCount.ToString());
            if (stageFailCountDict == null)
            {
                return 0;
            }

            if (stageFailCountDict.ContainsKey(stage))
            {
                return stageFailCountDict[stage];
            }

            return 0;
        }

        public int GetTotalFailCount()
        {
            return DataSerializer.GetData(DataKeys.TotalFailCount.ToString(), 0);
        }

        public int GetCoin()
        {
            return DataSerializer.GetData(DataKeys.CoinValue.ToString(), 0);
        }

        /// <summary>
        /// Raises both the current balance and the lifetime total by the same amount, updates the
        /// label and returns the new balance. Example: with 10 coins and a lifetime total of 50,
        /// AddCoin(3) returns 13 and stores 53.
        /// </summary>
        public int AddCoin(int coin = 1)
        {
            var coin_value = GetCoin();
            coin_value += coin;
            DataSerializer.SetData(DataKeys.CoinValue.ToString(), coin_value);

            var total_gain_coin = GetTotalGainCoin();
            total_gain_coin += coin;
            DataSerializer.SetData(DataKeys.TotalGainCoin.ToString(), total_gain_coin);

            refreshCoinText();

            return coin_value;
        }

        /// <summary>
        /// Lowers only the current balance. The lifetime total from GetTotalGainCoin stays the
        /// same.
        /// </summary>
        public int SubCoin(int coin)
        {
            var coin_value = GetCoin();
            coin_value -= coin;
            DataSerializer.SetData(DataKeys.CoinValue.ToString(), coin_value);
            refreshCoinText();

            return coin_value;
        }

        public int GetTotalGainCoin()
        {
            return DataSerializer.GetData(DataKeys.TotalGainCoin.ToString(), 0);
        }
        
        /// <summary>
        /// Reads the "campaign_stages" list from Properties. Each element must be a boxed long for
        /// the unboxing cast to work, or an InvalidCastException is thrown.
        /// </summary>
        public List<int> GetCampaignStages()
        {
            var stages = new List<int>();
            var stageValues = Properties.GetData<List<object>>("campaign_stages");
            foreach (var obj in stageValues)
            {
                var stage = (int) (long) obj;
                stages.Add(stage);
            }

            return stages;
        }

        /// <summary>
        /// Builds the whole campaign list again on every call.
        /// </summary>
        public bool IsCampaignStage(int stage)
        {
            return GetCampaignStages().Contains(stage);
        }
        
        /// <summary>
        /// With fromLocalData set and saved data present, the saved dictionary is used and
        /// onComplete gets false at once. Otherwise the data is downloaded. In that case onComplete
        /// runs only after a successful parse, with true only when the new data has more stages
        /// than the saved data.
        /// </summary>
        public void LoadData(Action<bool> onComplete, bool fromLocalData = false)
        {
            var savedDict = DataSerializer.GetData<Dictionary<string, List<List<string>>>>(DataKeys.StageData.ToString());
            if (fromLocalData && savedDict != null)
            {
                stageDataDict = savedDict;
                onComplete.Invoke(false);
                return;
            }

            var download = DataDownload.Create(
                "https://stage-data.example/production/stage_data.dat");
            // The callback returns true on success and false on a missing text, a failed parse or
            // an exception. In each failure case onComplete is not called from here.
            download.SetOnLoaded(text =>
            {
                if (text == null)
                {
                    return false;
                }

                //抽出と保存
                try
                {
                    stageDataDict = parseStageDataText(text);
                    if (stageDataDict == null)
                    {
                        return false;
                    }

                    // The parsed data is saved so a later call with fromLocalData can skip the
                    // download.
                    DataSerializer.SetData(DataKeys.StageData.ToString(), stageDataDict);

                    var downloaded = savedDict != null && stageDataDict.Count > savedDict.Count;
                    if (downloaded)
                    {
                        // The old data had savedDict.Count stages, and ClearStage never unlocks
                        // stages past the stage count. So those last clears are re-run
                        // against the larger data. Example: 10 saved stages and 13 downloaded
                        // gives a check of 8, 9 and 10. If 10 is cleared, 11 to 13 become
                        // unlocked.
                        CheckAndUnlockStage(savedDict.Count - 2, savedDict.Count - 1, savedDict.Count);
                    }

                    onComplete.Invoke(downloaded);
                    return true;
                }
                catch (Exception)
                {
                }

                return false;
            });
        }

        /// <summary>
        /// Expects a JSON object whose keys are stage numbers and whose values are arrays of
        /// arrays. Every inner value is turned into a string with ToString. If the text has any
        /// other shape, an exception is thrown inside the try, and the method returns null instead
        /// of partial data.
        /// </summary>
        private Dictionary<string, List<List<string>>> parseStageDataText(string dataText)
        {
            try
            {
                var root = MiniJSON.Json.Deserialize(dataText) as Dictionary<string, object>;
                var dict = new Dictionary<string, List<List<string>>>();
                foreach (var kv in root)
                {
                    var stageFloors = kv.Value as List<object>;
                    var stageData = new List<List<string>>();
                    foreach (var objFloorData in stageFloors)
                    {
                        var floorData = objFloorData as List<object>;
                        var row = new List<string>();
                        foreach (var rowData in floorData)
                        {
                            row.Add(rowData.ToString());
                        }

                        stageData.Add(row);
                    }

                    // Add would throw on a repeated key, which sends the method to the null
                    // return.
                    dict.Add(kv.Key, stageData);
                }

                return dict;
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Writes the saved coin value into the Text component of the first object tagged CoinText.
        /// If no such object exists, nothing happens.
        /// </summary>
        private void refreshCoinText()
        {
            var changeTextObj = GameObject.FindGameObjectWithTag("CoinText");
            if (changeTextObj == null)
            {
                return;
            }

            var changeText = changeTextObj.GetComponent<UnityEngine.UI.Text>();

            changeText.text = GetCoin() + "";
        }
    }
}
