// 脚本里 using 的命名空间: 其中的类都已放在全局命名空间
namespace CcControl { }
namespace Common.ResourceManagement { }
namespace ProjectTools { }
