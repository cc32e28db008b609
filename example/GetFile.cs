/*
 * Prints UplMgr.GetFile's result for the given service address and file name.
 */
#:project ../UplMgr.csproj
Console.WriteLine(UplMgr.UplMgr.GetFile(args[0], args[1]));
