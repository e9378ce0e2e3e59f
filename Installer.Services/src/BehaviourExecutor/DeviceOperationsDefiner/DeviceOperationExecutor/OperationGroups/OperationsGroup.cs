namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationGroups
{
    /// <summary>
    /// The group an operation belongs to; nothing reads it yet.
    /// </summary>
    public class OperationsGroup
    {
    }
}
