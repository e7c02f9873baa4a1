/*
 * Reads installation paths from the local-machine registry. TryGetRhinoPath reads the ExePath
 * value of the Rhinoceros Install key for a version, trying the 64-bit view before the 32-bit one.
 * TryGetSoftwarePath reads the default value of the App Paths key named after softName plus .exe.
 * Both return true with the text only when a non-empty string value was read, and false with a
 * null path otherwise. Registry failures are rethrown wrapped in new exceptions.
 */
using Microsoft.Win32;

namespace Peldatro.Plugin.Graphics;
public static class WinKit
{

    /// <summary>
    /// 获取Rhino安装路径
    /// </summary>
    public static bool TryGetRhinoPath(string version, out string path)
    {
        string workingFolder = string.Empty;

        const string expectedUninstallKeyName = "ExePath";
        RegistryKey regKeyRhinoInstallInfo = null;
        RegistryKey regKey = null;
        object regObj = null;
        try
        {
            // ReSharper disable once LocalizableElement

            regKeyRhinoInstallInfo = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
            // For version V, the key opened read-only is SOFTWARE\McNeel\Rhinoceros\V\Install.
            regKey = regKeyRhinoInstallInfo.OpenSubKey($@"SOFTWARE\McNeel\Rhinoceros\{version}\Install", false);
            if (regKey == null)
            {
                // The 32-bit view is tried only when the 64-bit view has no such key.
                regKeyRhinoInstallInfo = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                regKey = regKeyRhinoInstallInfo.OpenSubKey($@"SOFTWARE\McNeel\Rhinoceros\{version}\Install", false);
            }

            var regValueKind = RegistryValueKind.Unknown;
            if (regKey != null)
            {
                regObj = regKey.GetValue(expectedUninstallKeyName);
                regValueKind = regKey.GetValueKind(expectedUninstallKeyName);
            }

            // A value of any kind other than String, such as ExpandString, leaves workingFolder
            // empty, so the method returns false.
            if (regValueKind == RegistryValueKind.String)
            {
                if (regObj != null)
                    workingFolder = regObj.ToString();
            }
        }
        catch (System.Security.SecurityException secExc)
        {
            // ReSharper disable once LocalizableElement
            throw new System.Security.SecurityException("You have no right to read the registry!", secExc);
        }
        catch (Exception e)
        {
            // ReSharper disable once LocalizableElement
            throw new Exception("Reading registry error!", e);
        }
        finally
        {
            // Both keys are closed whether the read succeeded or threw.
            regKeyRhinoInstallInfo?.Close();
            regKey?.Close();
        }

        // True only when a non-empty string was read.
        if (workingFolder != string.Empty)
        {
            path = workingFolder;
            return true;
        }
        else
        {
            path = null;
            return false;
        }
    }
    /// <summary>
    /// 从注册表获取软件的安装路径
    /// </summary>
    public static bool TryGetSoftwarePath(string softName, out string path)
    {
        string workingFolder = string.Empty;

        // An empty name selects the key's unnamed default value.
        const string expectedUninstallKeyName = "";
        RegistryKey regKeyRhinoInstallInfo = null;
        RegistryKey regKey = null;
        object regObj = null;
        try
        {
            // ReSharper disable once LocalizableElement

            regKeyRhinoInstallInfo = Registry.LocalMachine;
            // For softName X, the key read is SOFTWARE\Microsoft\Windows\CurrentVersion\App
            // Paths\X.exe, with no fallback to the 32-bit view.
            regKey = regKeyRhinoInstallInfo.OpenSubKey($@"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\{softName}.exe", false);

            var regValueKind = RegistryValueKind.Unknown;
            if (regKey != null)
            {
                regObj = regKey.GetValue(expectedUninstallKeyName);
                regValueKind = regKey.GetValueKind(expectedUninstallKeyName);
            }

            // As in TryGetRhinoPath, only a String-kind value is returned.
            if (regValueKind == RegistryValueKind.String)
            {
                if (regObj != null)
                    workingFolder = regObj.ToString();
            }
        }
        catch (System.Security.SecurityException secExc)
        {
            // ReSharper disable once LocalizableElement
            throw new System.Security.SecurityException("You have no right to read the registry!", secExc);
        }
        catch (Exception e)
        {
            // ReSharper disable once LocalizableElement
            throw new Exception("Reading registry error!", e);
        }
        finally
        {
            // Both keys are closed whether the read succeeded or threw.
            regKeyRhinoInstallInfo?.Close();
            regKey?.Close();
        }

        // A missing key, or a value that is not a non-empty string, gives false with a null path.
        if (workingFolder != string.Empty)
        {
            path = workingFolder;
            return true;
        }
        else
        {
            path = null;
            return false;
        }
    }
}
