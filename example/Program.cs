// The start: does the host's part. Registers the scenes, sets the build options Unity's build
// settings would set, and runs the console player on "Logo".
// Usage: dotnet run --project example [--apk gp|ausp|sugotoku|ios] [--debug] [commands-file]
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        TextReader input = Console.In;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--apk") Data.apkType = (Data.ApkType)Enum.Parse(typeof(Data.ApkType), args[++i]);
            else if (args[i] == "--debug") Data.isDebug = true;
            else input = File.OpenText(args[i]);
        }
        if (Data.apkType == Data.ApkType.ios) Application.platform = RuntimePlatform.IPhonePlayer;
        Scenes.Register();
        ConsolePlayer.Run(input, "Logo");
    }
}
