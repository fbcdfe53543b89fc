/*
 * Keeps every hill from the repository in memory, keyed by Id, and serves lookups, unlocking,
 * deletion and leaderboard display from that cache. The constructor fills the dictionary and the
 * unlocked count once, and reads the practice hill list from PlayerPrefs. Inserts and deletions
 * change both the dictionary and the repository, and practice hill changes are written back to
 * PlayerPrefs. CurrentHill is shared state set by the SetCurrentHill overloads and read by the
 * parameterless ShowLeaderboard.
 */
using Vallatec.Skijumper2.Assets.Scripts.Database;
using Vallatec.Skijumper2.Assets.Scripts.Database.Repositories;
using Vallatec.Skijumper2.Assets.Scripts.Entities;
using Vallatec.Skijumper2.Assets.Scripts.Game;
using Vallatec.Skijumper2.Assets.Scripts.Game.Helpers;
using Vallatec.Skijumper2.Assets.Scripts.Services.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Vallatec.Skijumper2.Assets.Scripts.Services
{
    public class HillService : IHillService
    {
        private Dictionary<int, Hill> hills;
        private List<int> practiceHills;
        private IHillRepository hillRepository;

        public int UnlockedHillsCount { get; private set; }
        public Hill CurrentHill { get; private set; }

        public HillService(IDatabase database)
        {
            // The collections must exist before LoadHills runs, because it adds to them; the empty
            // practice list stays in place if the saved setting cannot be read.
            hillRepository = new HillRepository(database);
            hills = new Dictionary<int, Hill>();
            practiceHills = new List<int>();

            LoadHills();
        }

        private void LoadHills()
        {
            try
            {
                // Any exception while reading or converting the saved setting is swallowed,
                // leaving the empty list from the constructor.
                practiceHills = (List<int>)CommonHelpers.StrToObject<List<int>>(PlayerPrefs.GetString("Settings_PracticeHills"));
            }
            catch (Exception) { }

            foreach (var hill in hillRepository.GetAll())
            {
                // The count is set once here and then only raised by UnlockHill and lowered by
                // DeleteHill; it is not recomputed from the dictionary.
                if (hill.Unlocked) UnlockedHillsCount++;

                // Dictionary.Add throws ArgumentException on a duplicate Id, which aborts
                // construction.
                hills.Add(hill.Id, hill);
            }
        }

        public List<Hill> GetHills()
        {
            return hills.Values.ToList();
        }

        public List<Hill> GetUnlockedHills()
        {
            List<Hill> unlocked = GetHills().Where(c => c.Unlocked == true).ToList();
            List<Hill> result = new List<Hill>();

            //Check checksum only for unlocked hills to not slow down the file read process.
            foreach (var hill in unlocked)
            {
                // Only unlocked hills whose stored Checksum equals their GetHashCode value are
                // returned; the others are dropped without any log.
                if (hill.Checksum == hill.GetHashCode())
                {
                    result.Add(hill);
                }
            }

            return result;
        }

        public List<int> PracticeHills {
            get
            {
                return practiceHills;
            }
            set
            {
                practiceHills = value;
                // The list is persisted only here, so changing the returned list in place is not
                // saved until it is assigned back through this setter.
                PlayerPrefs.SetString("Settings_PracticeHills", CommonHelpers.ObjectToStr(practiceHills));
                PlayerPrefs.Save();
            }
        }
        
        public string GetHillName(int id)
        {
            try
            {
                return GetHill(id).Name;
            }
            catch (Exception e)
            {
                // An unknown id makes hills[id] throw KeyNotFoundException, so the caller gets
                // this text instead of an exception.
                return "Non existing hill. " + e.Message;
            }
        }

        public void SetCurrentHill(Hill hill)
        {
            CurrentHill = hill;
        }

        public void SetCurrentHill(string sceneName)
        {
            SetCurrentHill(GetHillWithSceneName(sceneName));
        }

        public int GetHillGuid(string name)
        {
            // Name and scene lookups scan the whole dictionary, and SingleOrDefault throws
            // InvalidOperationException when more than one hill matches.
            return hills.Where(c => c.Value.Name == name).SingleOrDefault().Value.Id;
        }

        public Hill GetHill(string name)
        {
            return hills.Where(c => c.Value.Name == name).SingleOrDefault().Value;
        }

        public Hill GetHillWithSceneName(string scene)
        {
            return hills.Where(c => c.Value.SceneName == scene).SingleOrDefault().Value;
        }

        public Hill GetHill(int id)
        {
            return hills[id];
        }
        
        public void InsertOrUpdate(Hill hill)
        {
            // An Id of -1 marks a hill that is not yet stored. It goes into the dictionary after
            // hillRepository.Add, under the Id it holds at that point; an existing hill is only
            // updated in the repository.
            if (hill.Id == -1)
            {
                hillRepository.Add(hill);
                hills.Add(hill.Id, hill);
            }
            else
            {
                hillRepository.Update(hill);
            }
        }

        public bool UnlockHill(int id)
        {
            try
            {
                Hill hill = GetHill(id);

                // Returns true only when the state changes. The count rises after InsertOrUpdate,
                // so an exception from the store skips the increment and yields false.
                if (hill.Unlocked == false)
                {
                    hill.Unlocked = true;
                    InsertOrUpdate(hill);
                    UnlockedHillsCount++;
                    return true;
                }
                else
                {
                    Debug.Log("Already unlocked");
                    return false;
                }
            }
            catch (Exception e)
            {
                Debug.LogError("Unlocking hill " + id + " failed." + e.Message);
                return false;
            }
        }

        public void ShowLeaderboard(Hill hill)
        {
            if (!string.IsNullOrEmpty(hill.LeaderBoardId))
            {
                // When the user is signed in and the network is reachable, the leaderboard opens
                // at once; otherwise authentication runs first and the leaderboard opens only on
                // success. Both paths cast Social.Active to PlayGamesPlatform.
                if (GameManager.Instance().Authenticated && Application.internetReachability != NetworkReachability.NotReachable)
                {
                    Debug.Log("Show leaderboard: " + hill.LeaderBoardId);

                    GooglePlayGames.PlayGamesPlatform platform = ((GooglePlayGames.PlayGamesPlatform)Social.Active);
                    platform.ShowLeaderboardUI(hill.LeaderBoardId);
                }
                else
                {
                    Social.localUser.Authenticate((bool success) => {
                        if (success)
                        {
                            Debug.Log("You've successfully logged in");

                            GooglePlayGames.PlayGamesPlatform platform = ((GooglePlayGames.PlayGamesPlatform)Social.Active);
                            platform.ShowLeaderboardUI(hill.LeaderBoardId);
                        }
                        else
                        {
                            Debug.Log("Login failed for some reason");
                        }
                    });
                }
            }
            else
            {
                Debug.LogError("Unknown leaderboard id");
            }
        }

        public void ShowLeaderboard()
        {
            // Uses CurrentHill, so one of the SetCurrentHill overloads must have run first.
            ShowLeaderboard(CurrentHill);
        }

        public int DeleteHill(Hill hill)
        {
            // The hill leaves the dictionary and, when unlocked, the unlocked count as well.
            if (hills.Remove(hill.Id) && hill.Unlocked) UnlockedHillsCount--;
            // The result is whatever the repository's Remove returns, whether or not the hill was
            // found in the dictionary.
            return hillRepository.Remove(hill);
        }
    }
}
