namespace Ublockly
{
    /// <summary>
    /// 动态积木，只有该类型的积木能够被编辑器动态修改。动态积木和非动态积木相比，调用OnEnable时不需要加载资源
    /// </summary>
    public class DynamicUBlockBehaviour : UBlockBehaviour {
        /// <summary>
        /// 这个方法，启用一次动态积木的时候，会被调用一次。
        /// </summary>
        public override void OnEnable()
        {
            //黑盒代码，不允许重写
        }
        /// <summary>
        /// 调用这个方法，相当于调用父类的OnEnable. 动态积木只有在编辑器下被添加到场景或通过代码的ublock.AddComponent<DynamicictionBlockBehavior>(); 尚未加载成功时才会发起调用。因此，Enable最多可能被调用一次。
        /// <para>
        /// 说明：
        /// 1.为啥非动态积木不能直接使用OnEnable而不是Enable方法？
        /// A:考虑一个实例情景，拖拉式编程，某功能块A，在OnEnable里加载了一些东西，绑定了一些东西，在另一个功能块执行了delete A这个操作，因为A是Component类型，所以会同时调用Component.Destroy delete掉了加载的所有东西，包括绑定游戏对象等等。如果我们再还能捕获到，在代码执行过程中，用户拖拉了和A一样的功能块，也不会调用OnEnable。不满足"用户预期",用户预期方法调用OnEnable，加载绑定那些资源东西。。
        /// 2.阻止非动态积木重写OnEnable方法有啥意义?
        /// A:统一的拖拉式编程逻辑，所有的功能块OnEnable方法法，随时都有可能（比如代码执行过程中.）被无意义的反复回调
        /// </para>
        /// </summary>
        public void Enable(){
            // This is the only path to the base OnEnable for this type, because the override above
            // does nothing when Unity enables the component.
            base.OnEnable();
        }
    }
}
