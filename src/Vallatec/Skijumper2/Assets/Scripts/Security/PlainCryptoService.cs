namespace Vallatec.Skijumper2.Assets.Scripts.Security
{
    /// <summary>
    /// Stand-in for the crypto service handed to the database: nothing is encrypted, as nothing
    /// asks for it. Rows are guarded by their checksums only.
    /// </summary>
    public class PlainCryptoService : ICryptoService
    {
    }
}
