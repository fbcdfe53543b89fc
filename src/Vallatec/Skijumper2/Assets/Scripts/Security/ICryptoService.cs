namespace Vallatec.Skijumper2.Assets.Scripts.Security
{
    /// <summary>
    /// The crypto service the database carries with its key seed and IV. The code calls none of
    /// its members, so it declares none.
    /// </summary>
    public interface ICryptoService
    {
    }
}
