namespace Vallatec.Skijumper2.Assets.Scripts.Game
{
    /// <summary>
    /// Members are numbered by order: Debug is 0, QA is 1 and Master is 2.
    /// </summary>
    public enum BuildConfig
    {
        /// <summary>
        /// Development, Debug and QA versions
        /// </summary>
        Debug,
        /// <summary>
        /// QA version
        /// </summary>
        QA,
        /// <summary>
        /// Master release
        /// </summary>
        Master
    }
}
