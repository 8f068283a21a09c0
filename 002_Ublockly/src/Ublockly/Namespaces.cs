// 块文件引用了这些命名空间, 里面的类型不在这个工程里
namespace Ublockly.Controller { }
namespace Ublockly.UI { }
namespace Ublockly.Xml { }
namespace Ublockly.UGUI { }
