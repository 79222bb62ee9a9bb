using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace BeldeRex.Tools;

/// <summary>
/// Reads the information an assembly carries: its attributes, version, location and resources.
/// </summary>
public class AssemblyInfo
{
    private readonly Assembly assembly;

    /// <summary>
    /// Describes the assembly that calls this constructor.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public AssemblyInfo() : this(Assembly.GetCallingAssembly()) { }

    public AssemblyInfo(Assembly assembly)
    {
        this.assembly = assembly;
    }

    public string ProductTitle => assembly.GetCustomAttribute<AssemblyProductAttribute>()?.Product ?? AssemblyName.Name;

    public string ProductCopyright => assembly.GetCustomAttribute<AssemblyCopyrightAttribute>()?.Copyright ?? string.Empty;

    public Version AssemblyVersion => AssemblyName.Version;

    public AssemblyName AssemblyName => assembly.GetName();

    /// <summary>
    /// The folder that holds the assembly file.
    /// </summary>
    public string AssemblyFolderName => Path.GetDirectoryName(assembly.Location);

    /// <summary>
    /// True when the assembly runs from a removable drive.
    /// </summary>
    public bool IsOnUsbDrive
    {
        get
        {
            try
            {
                return new DriveInfo(Path.GetPathRoot(assembly.Location)).DriveType == DriveType.Removable;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }

    public string[] ManifestResources => assembly.GetManifestResourceNames();

    public Stream GetResource(string name) => assembly.GetManifestResourceStream(name);
}
