namespace Peldatro.Plugin.Common
{
    public class UserLoginInput
    {
        public string Account { get; set; }

        public string Password { get; set; }
    }
}
