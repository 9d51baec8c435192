/*
 * Calls Gallery's private static CreatePicturePaths through reflection from a working directory
 * with no images folder, and expects it to list the files of the user's Pictures folder instead.
 */
using System;
using System.IO;
using System.Reflection;
using MiraRix;
using Xunit;

public class GalleryTests
{
    [Fact]
    public void WithoutAnImagesFolderTheGalleryFallsBackOnMyPictures()
    {
        string root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        string workingDirectory = Path.Combine(root, "src", "bin", "Debug");
        string myPictures = Path.Combine(root, "Pictures");
        Directory.CreateDirectory(workingDirectory);
        Directory.CreateDirectory(myPictures);
        File.WriteAllBytes(Path.Combine(myPictures, "photo.jpg"), new byte[0]);
        string home = Environment.GetEnvironmentVariable("HOME");
        string currentDirectory = Environment.CurrentDirectory;
        try
        {
            // On Unix, .NET finds the Pictures folder through a user-dirs.dirs file under
            // XDG_CONFIG_HOME if one exists, and otherwise uses HOME/Pictures. Pointing both
            // variables at root, which has no such file, makes that folder root/Pictures.
            Environment.SetEnvironmentVariable("HOME", root);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", root);
            Environment.CurrentDirectory = workingDirectory;

            MethodInfo createPicturePaths = typeof(Gallery).GetMethod("CreatePicturePaths", BindingFlags.NonPublic | BindingFlags.Static);
            Assert.Equal(new[] { Path.Combine(myPictures, "photo.jpg") }, (string[])createPicturePaths.Invoke(null, null));
        }
        finally
        {
            // The working directory and HOME are restored, and the temporary tree is deleted, even
            // when the assertion fails. XDG_CONFIG_HOME is cleared rather than restored.
            Environment.CurrentDirectory = currentDirectory;
            Environment.SetEnvironmentVariable("HOME", home);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", null);
            Directory.Delete(root, true);
        }
    }
}
