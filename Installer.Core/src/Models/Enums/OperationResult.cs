/*
 * Three outcomes, 0 to 2; the last two members are aliases.
 */
namespace Installer.Core.Models.Enums
{
    public enum OperationResult
    {
        Success,
        FailureButContinue,
        FatalFailure,
        StopWithErrors = FatalFailure,
        SuccessWithErrors = FailureButContinue
    };
}
