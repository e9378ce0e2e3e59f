/*
 * Lists the two consent kinds, Idca and EnduranceGaming, as enum values.
 */
namespace Installer.Models.Enums
{
    public enum ConsentType
    {
        Idca,
        EnduranceGaming
    }
}
