// 替身（stand-in）：代替 MvvmLightLibs 包中的 ViewModelBase（该包在 NuGet 上不可得）。
// 只提供本项目用到的部分：实体的基类，带属性变更通知。
using System.ComponentModel;

namespace GalaSoft.MvvmLight
{
    /// <summary>
    /// 视图模型基类（替身）
    /// </summary>
    public class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
