using Vallatec.Skijumper2.Assets.Scripts.Database;

namespace Vallatec.Skijumper2.Assets.Scripts.Entities
{
    /// <summary>
    /// A ski jumping hill; the rows ship in the packaged database. Id -1 marks a hill not yet stored.
    /// </summary>
    public class Hill : DBEntity
    {
        public Hill()
        {
            Id = -1;
        }

        public string Name { get; set; }
        public string SceneName { get; set; }
        public int KPoint { get; set; }
        public int HSPoint { get; set; }
        public HillLevel HillType { get; set; }
        public int Price { get; set; }
        public bool Unlocked { get; set; }
        public string LeaderBoardId { get; set; }
    }
}
