namespace Peldatro.Plugin.Common
{
    /// <summary>
    /// 插件外部方法不使用依赖注入，所以增加一个静态类
    /// </summary>
    public class PeldatroPluginDoc
    {
        /// <summary>
        /// 接口请求时使用的代码
        /// </summary>
        public const string AppCode = "peldatroRhinoApp";
        public const string Host = "http://localhost:5002";
    }
}
