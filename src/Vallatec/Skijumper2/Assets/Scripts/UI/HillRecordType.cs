/*
 * Scopes of a hill record: personal, local, or world record.
 */
namespace Vallatec.Skijumper2.Assets.Scripts.UI
{
    public enum HillRecordType
    {
        Personal,
        Local,
        WorldRecord
    }
}
