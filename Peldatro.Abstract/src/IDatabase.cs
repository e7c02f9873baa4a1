/*
 * Output object that can save or delete itself, each call returning a Response of new and deleted
 * shapes.
 */
namespace Peldatro.Abstract
{
    public interface IDatabase: IOutput
    {
        Response Save();
        Response Delete();
    }
}
