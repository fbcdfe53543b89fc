/*
 * Keeps hill records, per-player personal bests and world records in memory, backed by three
 * repositories built on the one database passed in. Hill records are read at construction,
 * personal records are loaded per player on first use, and world records are loaded on the first
 * lookup. Each Is... check compares a jump with the cached distance, then updates or adds the
 * cached entry and writes the same change through the matching repository. Hills on the banned
 * list never yield a record. The clearing methods differ: some remove stored rows, while others
 * only zero cached distances.
 */
using Vallatec.Skijumper2.Assets.Scripts.Database;
using Vallatec.Skijumper2.Assets.Scripts.Database.Repositories;
using Vallatec.Skijumper2.Assets.Scripts.Entities;
using Vallatec.Skijumper2.Assets.Scripts.Services.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using UnityEngine;

namespace Vallatec.Skijumper2.Assets.Scripts.Services
{
    public class HillRecordService : IHillRecordService
    {
        /// <summary>
        /// Loaded once in the constructor and never null afterwards, since a null result becomes an
        /// empty list.
        /// </summary>
        private List<HillRecord> hillRecords;
        /// <summary>
        /// Maps a player id to that player's personal records, filled from the repository the first
        /// time a player is asked for.
        /// </summary>
        private Dictionary<int, List<PersonalHillRecord>> personalRecords = new Dictionary<int, List<PersonalHillRecord>>();
        /// <summary>
        /// Stays null until GetWorldRecords first runs.
        /// </summary>
        private List<WorldRecord> worldRecords;

        private IHillRecordRepository hillRecordRepository;
        private IPersonalHillRecordRepository personalHillRecordRepository;
        private IWorldRecordRepository worldRecordRepository;
        /// <summary>
        /// Hill ids that can never produce a hill, personal or world record.
        /// </summary>
        private List<int> bannedList;

        private IPlayersService playerService;

        public HillRecordService(IDatabase database, IPlayersService playerService)
        {
            this.hillRecordRepository = new HillRecordRepository(database);
            this.personalHillRecordRepository = new PersonalHillRecordRepository(database);
            this.worldRecordRepository = new WorldRecordRepository(database);
            this.playerService = playerService;
            bannedList = new List<int>();
            LoadHillRecords();
            this.personalRecords = new Dictionary<int, List<PersonalHillRecord>>();

            if (NetworkInterface.GetIsNetworkAvailable())
            {
                Debug.Log("Loading global world records");
                LoadWorldRecords();
            }
        }

        private void LoadWorldRecords()
        {
        }

        private void LoadHillRecords()
        {
            this.hillRecords = hillRecordRepository.GetAll();
            this.hillRecords = this.hillRecords ?? new List<HillRecord>();
        }

        public double GetPersonalBest(int hillId, int playerId)
        {
            int i;
            return GetPersonalBest(hillId, playerId, out i);
        }

        /// <summary>
        /// Scans the player's cached records in order and returns the first distance on hillId,
        /// setting hillIndex to its position. With no match it returns 0 and sets hillIndex to -1.
        /// For hills 3, 7, 9 and hillId 7, it returns that record's distance with hillIndex 1.
        /// Callers use hillIndex to edit the cached entry in place.
        /// </summary>
        public double GetPersonalBest(int hillId, int playerId, out int hillIndex)
        {
            if (!personalRecords.ContainsKey(playerId))
            {
                personalRecords.Add(playerId, LoadPersonalHillRecords(playerId));
            }

            hillIndex = 0;
            for (int i = 0; i < personalRecords[playerId].Count; i++)
            {
                if (personalRecords[playerId][i].HillId == hillId)
                {
                    return personalRecords[playerId][i].Distance;
                }
                hillIndex++;
            }
            hillIndex = -1;
            return 0;
        }

        /// <summary>
        /// A jump counts only if it is strictly longer than the stored best, so an equal distance
        /// is not a new best. On a hill with no record, any distance above 0 is a new best. On
        /// success the record is added or updated, both in the cache and in the repository.
        /// </summary>
        public bool IsPersonalBest(PersonalHillRecord hr)
        {
            if (!bannedList.Contains(hr.HillId))
            {
                int index = 0;
                if (GetPersonalBest(hr.HillId, hr.PlayerId, out index) < hr.Distance)
                {
                    if (index == -1)
                    {
                        PersonalHillRecord record1 = new PersonalHillRecord()
                        {
                            HillId = hr.HillId,
                            Distance = hr.Distance,
                            Speed = hr.Speed,
                            PlayerId = hr.PlayerId,
                            x = hr.x,
                            y = hr.y,
                            z = hr.z
                        };
                        // The player's list exists here because GetPersonalBest has just loaded
                        // it.
                        personalRecords[record1.PlayerId].Add(record1);

                        this.personalHillRecordRepository.Add(record1);
                    }
                    else
                    {
                        personalRecords[hr.PlayerId][index].Distance = hr.Distance;
                        personalRecords[hr.PlayerId][index].Speed = hr.Speed;
                        // Unlike the overload below, the timestamps are copied from the given
                        // record rather than set to now.
                        personalRecords[hr.PlayerId][index].Created = hr.Created;
                        personalRecords[hr.PlayerId][index].Modified = hr.Modified;
                        personalRecords[hr.PlayerId][index].x = hr.x;
                        personalRecords[hr.PlayerId][index].y = hr.y;
                        personalRecords[hr.PlayerId][index].z = hr.z;

                        this.personalHillRecordRepository.Update(personalRecords[hr.PlayerId][index]);
                    }
                    return true;

                }
                else return false;
            }
            return false;
        }
        /// <summary>
        /// Applies the same rule as the record overload, built from the jump's distance, speed and
        /// landing point; on update both timestamps are set to the current time.
        /// </summary>
        public bool IsPersonalBest(int hillId, int playerId, JumpPoints jumpPoints)
        {
            if (!bannedList.Contains(hillId))
            {
                int index = 0;
                if (GetPersonalBest(hillId, playerId, out index) < jumpPoints.Distance)
                {
                    if (index == -1)
                    {
                        PersonalHillRecord record1 = new PersonalHillRecord()
                        {
                            HillId = hillId,
                            Distance = jumpPoints.Distance,
                            Speed = jumpPoints.Speed,
                            PlayerId = playerId,
                            x = jumpPoints.LandingPoint.x,
                            y = jumpPoints.LandingPoint.y,
                            z = jumpPoints.LandingPoint.z
                        };
                        personalRecords[record1.PlayerId].Add(record1);

                        this.personalHillRecordRepository.Add(record1);
                    }
                    else
                    {
                        personalRecords[playerId][index].Distance = jumpPoints.Distance;
                        personalRecords[playerId][index].Speed = jumpPoints.Speed;
                        personalRecords[playerId][index].Created = DateTime.Now;
                        personalRecords[playerId][index].Modified = DateTime.Now;
                        personalRecords[playerId][index].x = jumpPoints.LandingPoint.x;
                        personalRecords[playerId][index].y = jumpPoints.LandingPoint.y;
                        personalRecords[playerId][index].z = jumpPoints.LandingPoint.z;

                        this.personalHillRecordRepository.Update(personalRecords[playerId][index]);
                    }
                    return true;

                }
                else return false;
            }
            return false;
        }

        public List<HillRecord> GetHillRecords()
        {
            return hillRecords;
        }
        public List<PersonalHillRecord> GetPersonalHillRecords(int playerId)
        {
            if (!personalRecords.ContainsKey(playerId))
            {
                personalRecords.Add(playerId, LoadPersonalHillRecords(playerId));
            }
            return personalRecords[playerId];
        }
        /// <summary>
        /// Compares the jump with the hill's current record (0 when none). If it is longer, the
        /// record passes to this player and the personal-best check runs with the same jump; that
        /// check's result is not used.
        /// </summary>
        public bool IsHillRecord(int hillId, int playerId, JumpPoints jumpPoints)
        {
            if (!bannedList.Contains(hillId))
            {
                int index = 0;
                if (GetHillRecord(hillId, out index) < jumpPoints.Distance)
                {
                    if (index == -1)
                    {
                        HillRecord record1 = new HillRecord()
                        {
                            HillId = hillId,
                            Distance = jumpPoints.Distance,
                            Speed = jumpPoints.Speed,
                            PlayerId = playerId,
                        };
                        hillRecords.Add(record1);
                        this.hillRecordRepository.Add(record1);
                    }
                    else
                    {
                        hillRecords[index].Distance = jumpPoints.Distance;
                        hillRecords[index].PlayerId = playerId;
                        hillRecords[index].Speed = jumpPoints.Speed;
                        hillRecords[index].Created = DateTime.Now;
                        hillRecords[index].Modified = DateTime.Now;

                        this.hillRecordRepository.Update(hillRecords[index]);
                    }
                    IsPersonalBest(hillId, playerId, jumpPoints);
                    return true;
                }
                else return false;
            }
            return false;
        }

        /// <summary>
        /// Looks up the player's name through the players service, since world records store a name
        /// rather than an id, and stamps the record with the current time.
        /// </summary>
        public bool IsWorldRecord(int hillId, int playerId, double distance, double speed, Vector3 landingPoint)
        {
            if (!bannedList.Contains(hillId))
            {
                return SaveWorldRecord(hillId, distance, playerService.GetPlayer(playerId).Name, DateTime.Now, speed, landingPoint);
            }
            return false;
        }
        /// <summary>
        /// Returns true when the hill had no world record, adding one, or when distance is strictly
        /// longer than the existing record, which is then updated in place; otherwise it returns
        /// false. Each GetWorldRecord call re-queries the cached list but yields the same object,
        /// so the edits land on the cached entry before it is written.
        /// </summary>
        public bool SaveWorldRecord(int hillId, double distance, string player, DateTime date, double speed, Vector3 landingPoint)
        {
            if (GetWorldRecord(hillId) != null)
            {
                if (GetWorldRecord(hillId).Distance < distance)
                {
                    GetWorldRecord(hillId).Distance = distance;
                    GetWorldRecord(hillId).Name = player;
                    GetWorldRecord(hillId).Speed = speed;
                    GetWorldRecord(hillId).Created = date;
                    GetWorldRecord(hillId).Modified = date;
                    GetWorldRecord(hillId).x = landingPoint.x;
                    GetWorldRecord(hillId).y = landingPoint.y;
                    GetWorldRecord(hillId).z = landingPoint.z;
                    this.worldRecordRepository.Update(GetWorldRecord(hillId));

                    return true;
                }
            }
            else
            {
                // GetWorldRecord above has already loaded worldRecords, so the list is not null
                // when the new record is added to it.
                WorldRecord record1 = new WorldRecord()
                {
                    HillId = hillId,
                    Distance = distance,
                    Speed = speed,
                    Name = player,
                    Created = date,
                    Modified = date,
                    x = landingPoint.x,
                    y = landingPoint.y,
                    z = landingPoint.z
                };
                this.worldRecordRepository.Add(record1);
                worldRecords.Add(record1);
                return true;
            }
            return false;
        }


        /// <summary>
        /// Same scan as GetPersonalBest, over the hill records: returns the distance and position
        /// of the first match, or 0 with hillIndex -1.
        /// </summary>
        public double GetHillRecord(int hillId, out int hillIndex)
        {
            hillIndex = 0;
            for (int i = 0; i < hillRecords.Count; i++)
            {
                if (hillRecords[i].HillId == hillId)
                {
                    return hillRecords[i].Distance;
                }
                hillIndex++;
            }
            hillIndex = -1;
            return 0;
        }
        public double GetHillRecord(int hillId)
        {
            for (int i = 0; i < hillRecords.Count; i++)
            {
                if (hillRecords[i].HillId == hillId)
                {
                    return hillRecords[i].Distance;
                }
            }
            return 0;
        }
        /// <summary>
        /// Loads the player's records first if needed, so that the stored rows are removed and not
        /// only the cached ones.
        /// </summary>
        public void ClearPersonalRecords(int playerId)
        {
            if (!personalRecords.ContainsKey(playerId))
            {
                personalRecords.Add(playerId, LoadPersonalHillRecords(playerId));
            }
            // The stored records go with the cached ones, so a later best is not added beside them.
            personalHillRecordRepository.RemoveAll(personalRecords[playerId]);
            personalRecords[playerId].Clear();
        }
        /// <summary>
        /// Only zeroes the cached distance. The repository stays unchanged until a later best on
        /// this hill updates the entry, which any distance above 0 then does.
        /// </summary>
        public void ClearPersonalRecord(int hillId, int playerId)
        {
            if (!personalRecords.ContainsKey(playerId))
            {
                personalRecords.Add(playerId, LoadPersonalHillRecords(playerId));
            }
            for (int i = 0; i < personalRecords[playerId].Count; i++)
            {
                if (personalRecords[playerId][i].HillId == hillId)
                {
                    personalRecords[playerId][i].Distance = 0;
                }
            }
        }
        /// <summary>
        /// index is a position in the player's cached list, as returned through GetPersonalBest's
        /// hillIndex, and an out-of-range index throws. Like ClearPersonalRecord, it changes only
        /// the cached distance.
        /// </summary>
        public void ClearPersonalRecordAt(int index, int playerId)
        {
            if (!personalRecords.ContainsKey(playerId))
            {
                personalRecords.Add(playerId, LoadPersonalHillRecords(playerId));
            }
            personalRecords[playerId][index].Distance = 0;
        }
        /// <summary>
        /// Zeroes the cached distance of every hill record on hillId without touching the
        /// repository, so the next longer jump there replaces it.
        /// </summary>
        public void ClearRecord(int hillId)
        {
            for (int i = 0; i < hillRecords.Count; i++)
            {
                if (hillRecords[i].HillId == hillId)
                {
                    hillRecords[i].Distance = 0;
                }
            }
        }
        public void ClearRecords()
        {
            // The stored hill records go with the cached ones, so a later record is not added beside
            // them.
            hillRecordRepository.RemoveAll(hillRecords);
            hillRecords.Clear();
        }
        /// <summary>
        /// index is a position in the cached hill record list, and only the cached distance
        /// changes.
        /// </summary>
        public void ClearRecordsAt(int index)
        {
            hillRecords[index].Distance = 0;
        }
        public void AddBannedHill(int hillId)
        {
            if (!bannedList.Contains(hillId))
            {
                bannedList.Add(hillId);
            }
        }

        /// <summary>
        /// A null repository result becomes an empty list, so the player's entry is always a usable
        /// list.
        /// </summary>
        private List<PersonalHillRecord> LoadPersonalHillRecords(int playerId)
        {
            var records = this.personalHillRecordRepository.GetFilteredElements(c => c.PlayerId == playerId);
            return records ?? new List<PersonalHillRecord>();
        }

        public List<WorldRecord> GetWorldRecords()
        {
            if (worldRecords == null)
            {
                worldRecords = worldRecordRepository.GetAll();
            }
            return worldRecords;
        }

        public WorldRecord GetWorldRecord(int hillId)
        {
            // SingleOrDefault gives null when the hill has no world record and throws if more than
            // one record shares the hill id.
            return GetWorldRecords().Where(c => c.HillId == hillId).SingleOrDefault();
        }

        public PersonalHillRecord GetPersonalRecord(int hillId, int playerId)
        {
            // Loads the player's records if needed; returns null when none is on hillId, and
            // throws if several are.
            return GetPersonalHillRecords(playerId).Where(c => c.HillId == hillId).SingleOrDefault();
        }
    }
}
