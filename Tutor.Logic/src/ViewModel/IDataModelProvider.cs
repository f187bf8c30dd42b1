namespace Tutor.Logic.ViewModel
{
	/// <summary>
	/// 能够提供数据对象的，如果直接绑定到View（绑定到PartViewModelBase.ReplayPlayer.DataModel.Status.Time），界面
	/// 更新非常快。如果绑定到对象属性（DataModel.Status）中的某个属性，或者自己定义一个该属性
	/// （见ReplayCenterForm.DataModelTimeMediator），则界面刷新速度较慢。
	/// 这是因为PartViewModelBase包含了DataModel，而DataModel中包含了Status，Status中包含了Time，Time中包含了
	/// 各种时间。
	/// </summary>
	public interface IDataModelProvider<out T>
	{
		/// <summary>
		/// 数据对象。
		/// </summary>
		T DataModel { get; }
	}
}
