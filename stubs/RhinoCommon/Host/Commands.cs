// Stand-in for RhinoCommon's Rhino.Commands (see README.md, "Stand-ins").
namespace Rhino.Commands
{
    public enum Result
    {
        Success = 0,
        Cancel = 1,
        Nothing = 2,
        Failure = 3,
        UnknownCommand = 4
    }

    public enum RunMode
    {
        Interactive = 0
    }
}
