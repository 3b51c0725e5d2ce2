/*
 * Contract for mutable input settings, where only the config file name may be null and the folder,
 * file and type strings may not.
 */
namespace Lorreren.K8sGenCli.Contracts
{
    public interface IInputConfig
    {
        /// <summary>
        /// 配置文件名字
        /// </summary>
        string? ConfigFile { get; set; }
        string OutFolder { get; set; }
        string ProjectFolderFull { get; set; }
        string ProjectFolderName { get; set; }
        string ProjectFile { get; set; }
        string ProjectType { get; set; }
    }
}
