/*
 * Points the log at the first argument, then writes each remaining argument.
 */
#:project ../src
using WelveNix.Uploader;

UploaderLog.Initialize(args[0]);
foreach (string message in args[1..])
{
    UploaderLog.Write(message);
}
