/*
 * Hosts one Logic asset on a GameObject and runs it as a state machine. On enable it copies the
 * Logic's start State, then turns each Unity lifecycle callback into a named event: the event is
 * queued and dispatched to the current State's HandleEvent, while Update drives the State's
 * per-frame work. Block logic and outside code exchange data through per-instance stores:
 * serialized arguments held as parallel name/value lists and kept in step with the Logic's
 * declared arguments, runtime variables, typed status entries, event queues and a list of received
 * UBMessages. Messages sent to other behaviours are appended to their lists, and the receivers are
 * queued in NoticeToCheckMessage until NoticeMessageChecking has each one's State handle them.
 * Every type implementing IBlockBehaviourExt is found once for the class, and a new instance of
 * each is initialised for every behaviour in Awake.
 */
#pragma warning disable 0108
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Diagnostics;
using System.Text;
using Debug = UnityEngine.Debug;

namespace Ublockly
{
    /// <summary>
    /// Ulockly Behaviour.
    /// U积木的代码行为承载对象，承载一个逻辑，并且执行其中的代码。
    /// 外部可使用HandleEvent向逻辑发送事件，并和逻辑通过变量进行交互
    /// </summary>
    public class UBlockBehaviour : MonoBehaviour
    {


        /// <summary>
        /// Hook signature that receives the block about to run and the behaviour that owns it; the
        /// hook is held in BeforeBlockRunCallback.
        /// </summary>
        public delegate void BeforeBlockRun(UBlock block, UBlockBehaviour ubb);
        public delegate void AfterBlockRun(UBlock block, UBlockBehaviour ubb, object returnValue);
        /// <summary>
        /// NonSerialized, so Unity never stores these hooks with the component; they exist only
        /// while something subscribes at runtime.
        /// </summary>
        [NonSerialized]
        public BeforeBlockRun BeforeBlockRunCallback;
        [NonSerialized]
        public AfterBlockRun AfterBlockRunCallback;
        /// <summary>
        /// The same signature serves errors through OnExceptionCallback and warnings through
        /// OnWarningCallback, so one handler can be attached to both.
        /// </summary>
        public delegate void OnException(UBlock block, UBlockBehaviour ubb, Exception e);
        [NonSerialized]
        public OnException OnExceptionCallback;
        //给调试器看
        [NonSerialized]
        public OnException OnWarningCallback;


        #region 引擎参数

        /// <summary>
        /// AddMessage reads config.LogMessageReceiving in the editor, so config must be assigned
        /// whenever messages can arrive while running in the editor.
        /// </summary>
        [SerializeField]
        /// <summary>
        /// 逻辑执行的配置文件，用来控制逻辑脚本的各种微观参数
        /// </summary>
        public UBlockBehaviourConfig config;

        /// <summary>
        /// 逻辑标签
        /// </summary>
        [SerializeField]
        public Logic logic;

        /// <summary>
        /// Each Update compares this value with logic.version and calls FixArguments when they
        /// differ. Starting at -1 makes the first Update re-fix the arguments unless the Logic's
        /// version is also -1.
        /// </summary>
        public int logicVersion = -1;
        #endregion

        #region 逻辑变量

        /// <summary>
        /// 当前所处的State
        /// </summary>
        [NonSerialized]
        public State currentState;

        /// <summary>
        /// The setter drops assignments while UpdateRunningBlock is false rather than storing them
        /// for later, so the last block recorded before the flag was cleared stays visible.
        /// </summary>
        public UBlock RunningBlock
        {
            get { return runningBlock; }
            set
            {
                if (UpdateRunningBlock)
                {
                    runningBlock = value;
                }
            }
        }

        /// <summary>
        /// 正在被执行的积木
        /// </summary>
        [NonSerialized]
        UBlock runningBlock;
        #endregion

        #region 运行时变量

        /// <summary>
        /// 计算每帧逻辑消耗的开始时间
        /// </summary>
        /// <value>The logic frame start time.</value>
        [NonSerialized]
        public Stopwatch LogicFrameElapsedWatch = Stopwatch.StartNew();

        /// <summary>
        /// 是否更新当前正被执行的积木
        /// </summary>
        [NonSerialized]
        internal bool UpdateRunningBlock = true;

        /// <summary>
        /// 联动变量参数
        /// </summary>
        [SerializeField]
        List<string> ArgumentNames = new List<string>();
        /// <summary>
        /// Parallel to ArgumentNames: the value for ArgumentNames[i] is ArgumentValues[i]. Plain
        /// values such as floats or strings are stored wrapped in IUnityValue ScriptableObjects
        /// from MakeUnityValue so Unity can serialize them, and FixArguments rebuilds both lists
        /// together so their length and order match the Logic's arguments.
        /// </summary>
        [SerializeField]
        List<UnityEngine.Object> ArgumentValues = new List<UnityEngine.Object>();


        /// <summary>
        /// A linked list, so GetMessage and ClearMessages(title) can remove entries from the
        /// middle. Messages stay in arrival order, which makes GetMessage return the oldest message
        /// with a matching title.
        /// </summary>
        [NonSerialized]
        LinkedList<UBMessage> ReceivedMessages = new LinkedList<UBMessage>();
        #endregion

        #region 事件
        /// <summary>
        /// Maps an event name to a FIFO queue of payloads. PutEvent fills it, DequeueEvent and
        /// ClearEvent drain it, LateUpdate clears the whole map each frame, and EnableLogic
        /// replaces it.
        /// </summary>
        [NonSerialized]
        /// <summary>
        /// 事件队列
        /// </summary>
        Dictionary<string, Queue> Events = new Dictionary<string, Queue>();
        #endregion

        #region 运行时变量的定义
        /// <summary>
        /// Keyed by variable name; SetVariableValue writes it and GetVariableValue reads it, and a
        /// name never written reads back as null.
        /// </summary>
        [NonSerialized]
        /// <summary>
        /// 运行时变量
        /// </summary>
        Dictionary<string, object> RuntimeVariables = new Dictionary<string, object>();
        #endregion

        #region Entered判定
        /// <summary>
        /// 进入了此State
        /// </summary>
        [NonSerialized]
        public bool StateEntered = false;
        #endregion

        #region 变量

        /// <summary>
        /// Function中的堆栈, 用作当前函数中的局部变量
        /// </summary>
        [NonSerialized]
        public LinkedList<UFunctionStack> functionStack = new LinkedList<UFunctionStack>();
        #endregion

        /// <summary>
        /// Behaviours that this instance has sent messages to but not yet told to check them. The
        /// Contains test at enqueue keeps each receiver in the queue only once per batch.
        /// </summary>
        [NonSerialized]
        public Queue<UBlockBehaviour> NoticeToCheckMessage = new Queue<UBlockBehaviour>();

        /// <summary>
        /// Two-level map, first by the exact static type T and then by name. Because lookups use
        /// typeof(T), a value set with SetStatus&lt;Base&gt; is invisible to
        /// GetStatus&lt;Derived&gt;; each call must use the same T.
        /// </summary>
        Dictionary<Type, Dictionary<string, object>> Status = new Dictionary<Type, Dictionary<string, object>>();


        /// <summary>
        /// Reconciles the arguments immediately, so ArgumentNames and ArgumentValues match the new
        /// Logic before any getArgumentValue call. currentState is not replaced here; it stays a
        /// copy of the previous Logic's state until EnableLogic or ChangeState runs.
        /// </summary>
        public void SetLogic(Logic _logic)
        {
            logic = _logic;
            FixArguments();
        }

        /// <summary>
        /// 设置状态
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <typeparam name="T">泛型T不能传入一个基类或接口</typeparam>
        public void SetStatus<T>(string name, T value)
        {
            var TT = typeof(T);
            if (Status.TryGetValue(TT, out Dictionary<string, object> dic) == false)
            {
                // Clearing a status under a type that has no dictionary yet does nothing, so a
                // removal never allocates.
                if (value == null) return;
                dic = new Dictionary<string, object>();
                Status[TT] = dic;
            }
            // A null value removes the entry, which makes HasStatus report false. For a
            // non-nullable value type T, value is never null, so such entries cannot be removed
            // this way.
            if (value == null)
            {
                dic.Remove(name);
            }
            else
            {
                dic[name] = value;
            }
        }

        /// <summary>
        /// 是否拥有该状态
        /// </summary>
        /// <param name="name"></param>
        /// <typeparam name="T">泛型T不能传入一个基类或接口</typeparam>
        /// <returns></returns>
        public bool HasStatus<T>(string name)
        {
            // SetStatus never stores null, so finding the key here means a non-null value was
            // stored under this exact T.
            if(Status.TryGetValue(typeof(T), out Dictionary<string, object> dic))
            {
                if(dic.TryGetValue(name, out object o))
                {
                    return true;
                } else
                {
                    return false;
                }
            } else
            {
                return false;
            }
        }

        /// <summary>
        /// 获得状态信息
        /// </summary>
        /// <returns>The status.</returns>
        /// <param name="name">Name.</param>
        /// <typeparam name="T">泛型T不能传入一个基类或接口</typeparam>
        public T GetStatus<T>(string name)
        {
            if (Status.TryGetValue(typeof(T), out Dictionary<string, object> dic))
            {
                if (dic.TryGetValue(name, out object o))
                {
                    // The cast matches because the entry was stored under typeof(T). A missing
                    // entry returns default(T), so for an int status a stored 0 looks the same as
                    // an absent one; use HasStatus to tell them apart.
                    return (T)o;
                }
                else
                {
                    return default(T);
                }
            }
            else
            {
                return default(T);
            }
        }


        /// <summary>
        /// Signature for FixedUpdateCallBacks, which FixedUpdate invokes once per physics step.
        /// </summary>
        public delegate void FixedUpdateCallBack();

        [NonSerialized]
        public FixedUpdateCallBack FixedUpdateCallBacks;

        //默认扩展添加在这里！
        private static Type[] Exts;

        /// <summary>
        /// The static constructor runs once, before the class is first used, so the extension type
        /// list is shared by every instance and reflection runs only once.
        /// </summary>
        static UBlockBehaviour()
        {
            //注册所有的扩展
            Exts = TypeUtil.SubtypesOf(typeof(IBlockBehaviourExt));

        }

        /// <summary>
        /// Awake runs before OnEnable, so the extensions are initialised before the first OnEnable
        /// and StateEnter events reach the logic.
        /// </summary>
        void Awake()
        {
            // Restores the list if something set it to null, because ChangeState reads
            // functionStack.Count and Last.
            if (functionStack == null)
            {
                functionStack = new LinkedList<UFunctionStack>();
            }
            foreach (Type ext in Exts)
            {
                try
                {
                    // Each behaviour gets its own instance of every extension type. A type that
                    // fails to construct or initialise is logged as a warning, and the loop moves
                    // on to the remaining types.
                    IBlockBehaviourExt instance = (IBlockBehaviourExt)Activator.CreateInstance(ext);
                    instance.Init(this);
                }
                catch (Exception e)
                {
                    Debug.LogWarning(e);
                }
            }
        }


        /// <summary>
        /// The order matters: the arguments are fixed and the start state is copied before any
        /// event fires, so the OnEnable and StateEnter events are dispatched to the fresh State.
        /// The counter on UBlocklyManager goes up on every enable, not only on the first one.
        /// </summary>
        public virtual void OnEnable()
        {
            UBlocklyManager.UBlockBehaverCreated++;
            FixArguments();
            EnableLogic();
            HandleEvent("OnEnable");
            //初次运行代码
            HandleEvent("StateEnter");
        }

        void EnableLogic()
        {
            // Without a Logic, the component disables itself. The two HandleEvent calls that
            // follow in OnEnable then return at their own null check.
            if (logic == null)
            {
                Debug.LogWarning("Logic is not selected.", this);
                enabled = false;
                return;
            }
            try
            {
                FixArguments();
                //检查当前逻辑的微观参数
                //微观参数并不会随着对应的logic，或者设置的config的改变而改变
                //在这里读取出来，可以优化调用时的读取速度
                State stateToEnterFirst = logic.GetStateBySN(logic.StartState);
                // The two error messages tell an empty StartState apart from a serial number that
                // has no matching State; either way the component disables itself and currentState
                // stays unset.
                if (stateToEnterFirst == null)
                {
                    if (string.IsNullOrEmpty(logic.StartState))
                    {
                        Debug.LogError("Logic did not set a Start State", this);
                    }
                    else
                    {
                        Debug.LogError("CurrentState is null. Check the StateSN " + logic.StartState, this);
                    }
                    enabled = false;
                    return;
                }
                // Instantiate gives this behaviour its own copy of the State asset, so changes
                // made while running never touch the shared asset. The name is copied back because
                // Instantiate adds "(Clone)", and GetStateName reports this name.
                currentState = Instantiate(stateToEnterFirst);
                currentState.name = stateToEnterFirst.name;
            }
            catch (Exception e)
            {
                Debug.LogError(e, this);
                enabled = false;
            }
            // Runs after a successful copy and also after the catch block, but not after the early
            // returns above. It gives the new state an empty event map.
            Events = new Dictionary<string, Queue>();
        }

        /// <summary>
        /// Rebuilds both argument lists in the order returned by logic.GetArguments(). Names the
        /// Logic no longer declares are dropped. Existing values are kept when their type still
        /// fits and are otherwise replaced by null with a warning. New arguments get null for
        /// UnityEngine.Object types, or a fresh wrapper from MakeUnityValue for other types.
        /// Example: old names [speed, target] and a Logic that now declares [target, count:Single]
        /// give names [target, count] and values [old target if assignable, new UnitySingle].
        /// </summary>
        public void FixArguments()
        {
            if (logic != null)
            {
                List<string> validArgumentNames = new List<string>();
                List<UnityEngine.Object> validArgumentValues = new List<UnityEngine.Object>();

                List<ArgumentInfo> arguments = logic.GetArguments();
                foreach (ArgumentInfo a in arguments)
                {
                    validArgumentNames.Add(a.Name);
                    var typeInfo = TypeManager.GetInstance().FindTypeByFullName(a.TypeName);
                    // Matching is by name only, so an argument whose type changed keeps its old
                    // slot value if that value passes the type checks below.
                    int i = ArgumentNames.IndexOf(a.Name);
                    //旧有参数中是否有该参数，看下数值对不对
                    if (i > -1)
                    {
                        UnityEngine.Object v = ArgumentValues[i];
                        if (v == null)
                        {
                            validArgumentValues.Add(null);
                        }
                        else if(typeof(IUnityValue).IsInstanceOfType(v))
                        {
                            var unityValue = v as IUnityValue;
                            System.Object tv = unityValue.GetValue();


                            
                            // A wrapper holding null is always kept. For scalar arguments the
                            // wrapped value's runtime type must be assignable to the argument
                            // type; for arrays the element types are compared. Example: a Single[]
                            // argument wrapped in a UnitySingleArray holding float[] passes,
                            // because float is assignable to float.
                            if (tv == null || (!a.IsArray && typeInfo.type.IsAssignableFrom(tv.GetType()) || a.IsArray && typeInfo.type.GetElementType().IsAssignableFrom(tv.GetType().GetElementType())))
                            {
                                validArgumentValues.Add(v);
                            }
                            else
                            {
                                Debug.LogWarning("Can't cast object to argument type " + a.TypeName + "(" + a.Name + ")", this);

                                validArgumentValues.Add(null);
                            }
                        }
                        else if (typeInfo.type.IsAssignableFrom(v.GetType()))
                        {
                            validArgumentValues.Add(v);
                        }
                        else
                        {
                            Debug.LogWarning("Can't cast object to argument type " + a.TypeName + "(" + a.Name + ")", this);

                            validArgumentValues.Add(null);
                        }
                    }
                    else if (typeInfo.type.IsSubclassOf(typeof(UnityEngine.Object)))
                    {
                        validArgumentValues.Add(null);
                    }
                    else
                    {
                        //如果是新参数，并且类型有误（不是继续UBlockBase类）
                        //添加一个参数
                        validArgumentValues.Add((UnityEngine.Object)MakeUnityValue(typeInfo.type));
                    }
                }
                // The lists are replaced together, so they always keep the same length.
                ArgumentNames = validArgumentNames;
                ArgumentValues = validArgumentValues;
            }

        }

        /// <summary>
        /// Receives the SendMessage from OnDestroy on a behaviour that is being destroyed. It nulls
        /// any argument or runtime variable that is that behaviour, its GameObject, or any
        /// Component on that GameObject. Values wrapped in IUnityValue are not unpacked, so only
        /// direct references are cleared.
        /// </summary>
        public void UBlocklyBehaverDestory(UBlockBehaviour destroying)
        {
            for(int i = 0; i < ArgumentValues.Count; i++)
            {
                bool isDestroied = false;
                if(ArgumentValues[i] == destroying || ArgumentValues[i] == destroying.gameObject)
                {
                    isDestroied = true;
                } else if (typeof(Component).IsInstanceOfType(ArgumentValues[i]))
                {
                    var c = (Component)ArgumentValues[i];
                    if (c == destroying || c.gameObject == destroying.gameObject)
                    {
                        isDestroied = true;
                    }
                }
                if (isDestroied == false) continue;
                ArgumentValues[i] = null;
            }
            // The keys are copied first, because assigning RuntimeVariables[name] while
            // enumerating the dictionary's own Keys would invalidate the enumerator.
            var   variables = new List<string>(RuntimeVariables.Keys);
            foreach (string name in variables)
            {
                var v = RuntimeVariables[name];
                // The `is null` test checks for a true null reference only. The later `c != null`
                // uses Unity's overloaded comparison, which also skips components that have
                // already been destroyed.
                if (v is null) continue;
                bool isDestroied = false;
                // v is typed object, so == here is reference equality rather than Unity's
                // operator.
                if (v == destroying || v == destroying.gameObject)
                {
                    isDestroied = true;
                }
                else if (typeof(Component).IsInstanceOfType(v))
                {
                    var c = (Component)v;
                    if (c != null)
                    {
                        if (c == destroying || c.gameObject == destroying.gameObject)
                        {
                            isDestroied = true;
                        }
                    }
                }
                if (isDestroied == false) continue;
                RuntimeVariables[name] = null;
            }
        }

        /// <summary>
        /// The logic gets its OnDestroy event first, while its state is intact. Then every loaded
        /// GameObject is asked to run UBlocklyBehaverDestory, so other behaviours drop references
        /// to this one. DontRequireReceiver keeps objects without that method from logging errors.
        /// </summary>
        public void OnDestroy()
        {
            HandleEvent("OnDestroy");

            GameObject[] gos = Resources.FindObjectsOfTypeAll<GameObject>();
            foreach (var go in gos)
            {
                go.SendMessage("UBlocklyBehaverDestory", this, SendMessageOptions.DontRequireReceiver);
            }
        }

        /// <summary>
        /// The order is: OnExit on the old copy, instantiate the new copy, destroy the old copy,
        /// unwind the function stack, then fire StateEnter. An unknown serial number only logs an
        /// error, and the current state keeps running.
        /// </summary>
        public void ChangeState(string SN)
        {
            State state = logic.GetStateBySN(SN);
            if (state != null)
            {
                //生成一个新的State，销毁之前的，然后切换。
                State oldState = currentState;
                currentState.OnExit(gameObject, this);
                currentState = Instantiate(state);
                currentState.name = state.name;

                Destroy(oldState);

                //清空function调用
                while (functionStack.Count > 0)
                {
                    // Each stack frame owns an instantiated function object, so frames are
                    // destroyed from the newest (Last) to the oldest and then removed. No local
                    // frames survive into the new state.
                    Destroy(functionStack.Last.Value.functon);
                    functionStack.RemoveLast();
                }

                // StateEnter goes through HandleEvent, so it is queued and dispatched to the new
                // State and cleared afterwards.
                HandleEvent("StateEnter");
            }
            else
            {
                Debug.LogError("Can't find state SN: " + SN, this);
            }
        }

        /// <summary>
        /// 逻辑帧同步更新
        /// </summary>
        public void Update()
        {
            if (logic == null) return;
            // Lets an edited Logic asset take effect while running: a version bump re-fixes the
            // arguments on the next frame.
            if (logicVersion != logic.version)
            {
                logicVersion = logic.version;
                FixArguments();
            }

            // Restarting the stopwatch here makes LogicFrameElapsedWatch measure time from the
            // start of this frame's logic. HandleEvent restarts it the same way.
            LogicFrameElapsedWatch.Reset();
            LogicFrameElapsedWatch.Start();
            if (currentState != null)
            {
                currentState.UpdateGameObject(this);
            }
        }

        /// <summary>
        /// 组件渲染开始执行后的第一帧操作
        /// </summary>
        public void Start()
        {
            HandleEvent("Start");
        }


        /// <summary>
        /// Fires LateUpdate and then drops every event still queued this frame, so events never
        /// carry over into the next frame.
        /// </summary>
        public void LateUpdate()
        {
            HandleEvent("LateUpdate");
            Events.Clear();
        }

        /// <summary>
        /// Adds the payload to the queue, restarts the frame stopwatch and lets the current State
        /// handle the event. Exceptions are logged and swallowed, so a failing block does not break
        /// Unity's callback. The finally block drains every queued event with this name, not just
        /// this one. Example: after PutEvent("Hit", a), HandleEvent("Hit", b) lets the State see
        /// the queue [a, b], and the queue is empty when the method returns.
        /// </summary>
        public void HandleEvent(string evtName, System.Object arg = null)
        {
            try
            {
                if (logic == null) return;
                PutEvent(evtName, arg);
                LogicFrameElapsedWatch.Reset();
                LogicFrameElapsedWatch.Start();
                if (currentState != null)
                {
                    currentState.HandleEvent(this);
                }

            }
            catch (Exception e)
            {
                Debug.Log(e, gameObject);
            }
            finally
            {
                // Also runs when logic is null and the method returns early, so no event with this
                // name is left behind.
                ClearEvent<System.Object>(evtName);
            }
        }

        /// <summary>
        /// In the editor the value is checked against the variable's declared type. An undeclared
        /// name only logs a warning and stores nothing, an unknown type name throws, and a
        /// mismatched value throws; null is accepted for any type. In a player build the value is
        /// stored without checks, so names the Logic does not declare are stored too.
        /// </summary>
        public void SetVariableValue(string name, System.Object value)
        {
            //验证下类型安全
            if (UnityEngine.Application.isEditor)
            {
                var typeFullName = logic.GetVariableTypeByName(name);
                if (!string.IsNullOrEmpty(typeFullName))
                {
                    var varType = TypeManager.GetInstance().FindTypeByFullName(typeFullName);
                    if (varType == null)
                    {
                        throw new Exception("找不到指定的类型：" + typeFullName);
                    }
                    if (value == null || varType.type.IsInstanceOfType(value))
                    {
                        RuntimeVariables[name] = value;
                    }
                    else
                    {
                        throw new Exception("变量类型为" + typeFullName + " ,无法接受参数 " + value);
                    }
                }
                else
                {
                    Debug.LogWarning(logic.logicName + " 不存在变量 " + name, this);
                }
            }
            else
            {
                //如果是运行时（不是编辑器）赋值更简单粗暴
                RuntimeVariables[name] = value;
            }

        }

        /// <summary>
        /// Null, or a name never written, gives default(T). Otherwise the value is cast directly,
        /// so a boxed int read as float throws InvalidCastException instead of being converted.
        /// </summary>
        public T GetVariableValue<T>(string varName)
        {
            var value = GetVariableValue(varName);
            if (value == null)
            {
                return default(T);
            }
            else
            {
                return (T)value;
            }
        }

        public System.Object GetVariableValue(string varName)
        {
            RuntimeVariables.TryGetValue(varName, out object value);
            return value;
        }

        /// <summary>
        /// The log text is built only when the "GetLogicArgument" channel is enabled. An unknown
        /// name logs an error and throws. Wrapped values are unwrapped through GetValue, so a
        /// caller gets a float rather than a UnitySingle, while direct Unity references are
        /// returned as they are.
        /// </summary>
        public System.Object getArgumentValue(string argName)
        {
            var IsLog = UBlocklyManager.BlockLogger.IsLogEnabled("GetLogicArgument");
            StringBuilder sb = new StringBuilder();
            if (IsLog)
            {
                sb.AppendLine("Asking Argument:" + argName);
            }
            int i = ArgumentNames.IndexOf(argName);
            if (i < 0)
            {
                if (IsLog)
                {
                    sb.AppendLine("Can't find Argument named " + argName);
                }
                Debug.LogError("Can't find Argument named " + argName, this);
                throw new Exception("Can't find Argument named " + argName);
            }
            System.Object result = ArgumentValues[i];
            if (IsLog)
            {
                sb.AppendLine("Found Argument at index " + i);
                sb.AppendLine("Value: " + result);
            }
            if (result != null)
            {
                if (typeof(IUnityValue).IsAssignableFrom(result.GetType()))
                {
                    if (IsLog) sb.Append("IUnityValue:");
                    result = ((IUnityValue)result).GetValue();
                    if (IsLog) sb.AppendLine(result == null ? "Null" : result.ToString());
                }
            }
            if (IsLog)
            {
                UBlocklyManager.BlockLogger.Log("GetLogicArgument", sb.ToString());
            }
            return result;
        }

        /// <summary>
        /// An unknown name only logs a warning. Non-Unity values and all arrays, including arrays
        /// of Unity objects, are wrapped in a new object from MakeUnityValue built for the value's
        /// runtime type: 2.5f becomes a UnitySingle, a GameObject[] becomes a UnityGameObjectArray,
        /// and a Transform is stored directly. Each call creates a new wrapper instead of updating
        /// the old one. A type MakeUnityValue does not handle, such as an int, makes this method
        /// throw.
        /// </summary>
        public void SetArgumntValue(string argName, System.Object v)
        {
            int i = ArgumentNames.IndexOf(argName);
            if (i < 0)
            {
                Debug.LogWarning("No argument named " + argName, this);
                return;
            }
            if (v != null)
            {
                System.Type valueType = v.GetType();
                var realValueType = valueType;
                if (valueType.IsArray)
                {
                    realValueType = valueType.GetElementType();
                }
                if (!typeof(UnityEngine.Object).IsAssignableFrom(realValueType) || valueType.IsArray)
                {
                    var uv = this.MakeUnityValue(valueType);
                    uv.SetValue(v);
                    v = uv;
                }
            }
            //其他类型会出错
            if (v == null || typeof(UnityEngine.Object).IsInstanceOfType(v))
            {
                ArgumentValues[i] = (UnityEngine.Object)v;
            }
            else
            {
                throw new InvalidCastException("Can't cast type " + v.GetType().FullName + " to UnityEngine.Object, Argument Name:" + argName + "/" + this);
            }

        }

        /// <summary>
        /// 根据给定的具体类型构造出对应的UnityValue的包裹类型
        /// </summary>
        /// <returns>The unity value.</returns>
        /// <param name="type">Type.</param>
        IUnityValue MakeUnityValue(Type type)
        {
            // Matches the exact FullName. The string and string[] wrappers are preset to "" and an
            // empty array, so they never start as null; the other wrappers keep their own initial
            // values.
            switch (type.FullName)
            {
                case "System.Boolean": return ScriptableObject.CreateInstance<UnityBoolean>();
                case "System.String":
                    {
                        var r = (IUnityValue)ScriptableObject.CreateInstance<UnityString>();
                        r.SetValue("");
                        return r;
                    }
                case "System.Single": return ScriptableObject.CreateInstance<UnitySingle>();
                case "UnityEngine.Rect": return ScriptableObject.CreateInstance<UnityRect>();
                case "UnityEngine.Vector2": return ScriptableObject.CreateInstance<UnityVector2>();
                case "UnityEngine.Vector3": return ScriptableObject.CreateInstance<UnityVector3>();
                case "UnityEngine.Vector4": return ScriptableObject.CreateInstance<UnityVector4>();
                case "UnityEngine.Matrix4x4": return ScriptableObject.CreateInstance<UnityMatrix4x4>();
                case "UnityEngine.Quaternion": return ScriptableObject.CreateInstance<UnityQuaternion>();
                case "UnityEngine.AnimationCurve": return ScriptableObject.CreateInstance<UnityAnimationCurve>();
                case "System.Boolean[]": return ScriptableObject.CreateInstance<UnityBooleanArray>();
                case "System.String[]":
                    {
                        var r = (IUnityValue)ScriptableObject.CreateInstance<UnityStringArray>();
                        r.SetValue(new string[] { });
                        return r;
                    }
                case "System.Single[]": return ScriptableObject.CreateInstance<UnitySingleArray>();
                case "UnityEngine.Vector2[]": return ScriptableObject.CreateInstance<UnityVector2Array>();
                case "UnityEngine.Vector3[]": return ScriptableObject.CreateInstance<UnityVector3Array>();
                case "UnityEngine.GameObject[]":return ScriptableObject.CreateInstance<UnityGameObjectArray>();
                default:
                    {
                        // Any enum type gets a UnityEnum wrapper.
                        if (type.IsSubclassOf(typeof(Enum)))
                        {
                            var r = (IUnityValue)ScriptableObject.CreateInstance<UnityEnum>();
                            return r;
                        }
                        else if (type.IsArray && type.GetElementType().IsSubclassOf(typeof(UnityEngine.Object)))
                        {
                            var r = (IUnityValue)ScriptableObject.CreateInstance<UnityArray>();
                            return r;
                        }
                        else throw new Exception("Can't Make UnityValue object for type " + type.FullName);
                    }
            }
        }

        /// <summary>
        /// 是否有指定的事件
        /// </summary>
        /// <param name="evtName"></param>
        /// <returns></returns>
        public bool HasEvent(string evtName)
        {
            // Queues stay in the map after they are drained, so an empty queue counts as no event.
            return Events.ContainsKey(evtName) && Events[evtName].Count > 0;
        }

        /// <summary>
        /// 指定事件的数量
        /// </summary>
        /// <param name="evtName"></param>
        /// <returns></returns>
        public int EventCount(string evtName)
        {
            Events.TryGetValue(evtName, out Queue q);
            return q == null ? 0 : q.Count;
        }

        /// <summary>
        /// 从当前事件列表中获得一个指定名称的事件
        /// 获得后，自动从当前事件列表中抹掉此事件
        /// </summary>
        /// <returns>The event.</returns>
        /// <param name="evtName">Evt name.</param>
        public System.Object DequeueEvent(string evtName)
        {
            // Returns the oldest payload first. It returns null both when no event is queued and
            // when the payload itself is null, so use HasEvent or EventCount to tell the two
            // apart.
            Events.TryGetValue(evtName, out Queue q);
            if(q!=null && q.Count > 0)
            {
                return q.Dequeue();
            }
            return null;
        }

        /// <summary>
        /// 清空制定名称的事件
        /// </summary>
        /// <param name="evtName">Evt name.</param>
        public T[] ClearEvent<T>(string evtName)
        {
            // Drains the queue in FIFO order into an array, casting each payload to T. HandleEvent
            // passes object, so the cast always succeeds there.
            Events.TryGetValue(evtName, out Queue q);
            if(q != null && q.Count > 0)
            {
                T[] result = new T[q.Count];
                for(int i = 0; i < result.Length; i++)
                {
                        result[i] = (T)q.Dequeue();
                }
                return result;
            } else return new T[0];

        }

        /// <summary>
        /// 将一个事件放入事件队列中，等待客户端获取
        /// </summary>
        /// <param name="evtName">Evt name.</param>
        public void PutEvent(string evtName, System.Object data)
        {
            // The queue for a name is created on first use and is never removed here; only
            // LateUpdate and EnableLogic drop it.
            if (!Events.TryGetValue(evtName, out Queue q))
            {
                q = new Queue();
                Events.Add(evtName, q);
            }
            q.Enqueue(data);
        }

        /// <summary>
        /// 向指定对象广播（广播的对象会向其所有子级对象发送）一个Ublockly信使
        /// </summary>
        /// <param name="targetGO">Target go.</param>
        /// <param name="msg">Message.</param>
        public void BroadcastUBMessageTo(GameObject targetGO, UBMessage msg)
        {
            // GetComponentsInChildren skips inactive GameObjects, and disabled behaviours are
            // skipped too. All receivers get the same UBMessage instance. Receivers, including
            // this behaviour if it lies under targetGO, act on the message only when
            // NoticeMessageChecking runs on this sender.
            UBlockBehaviour[] targetBehavers = targetGO.GetComponentsInChildren<UBlockBehaviour>();
            foreach (var b in targetBehavers)
            {
                if (!b.enabled) continue;
                b.AddMessage(msg);
                if (!NoticeToCheckMessage.Contains(b))
                {
                    NoticeToCheckMessage.Enqueue(b);
                }
            }
        }

        /// <summary>
        /// 向指定对象直接发送一个Ublockly信使
        /// </summary>
        /// <param name="targetGO">Target go.</param>
        /// <param name="msg">Message.</param>
        public void SendUBMessageTo(GameObject targetGO, UBMessage msg)
        {
            // Same as BroadcastUBMessageTo, but only behaviours on targetGO itself, not its
            // children, receive the message.
            UBlockBehaviour[] targetBehavers = targetGO.GetComponents<UBlockBehaviour>();
            foreach (var b in targetBehavers)
            {
                if (!b.enabled) continue;
                b.AddMessage(msg);
                if (!NoticeToCheckMessage.Contains(b))
                {
                    NoticeToCheckMessage.Enqueue(b);
                }
      
            }
        }

        internal void NoticeMessageChecking()
        {
            // Loops until the queue is empty, so receivers added while earlier ones are being
            // checked are also handled in the same call.
            while(NoticeToCheckMessage.Count>0)
            {
                var b = NoticeToCheckMessage.Dequeue();
                b.CheckUBMessage(this);
                
            }
        }

        void CheckUBMessage(UBlockBehaviour ubb)
        {
            // A receiver without a state, for example one whose EnableLogic failed, keeps its
            // messages but handles none of them.
            if (currentState != null)
            {
                currentState.HandleMessage(this);
            }
        }

        /// <summary>
        /// Appends the message to the end of ReceivedMessages. The detailed log runs only in the
        /// editor when config.LogMessageReceiving is set. A null SenderBlock marks messages created
        /// by the SendUblocklyMessage methods, which pass no block.
        /// </summary>
        void AddMessage(UBMessage message)
        {
            if (UBlocklyManager.BlockLogger.IsLogEnabled("AddMessage"))
            {
                UBlocklyManager.BlockLogger.Log("AddMessage", 
                    gameObject.name + " / " + this.logic.logicName+" Received "+message);
            }
            ReceivedMessages.AddLast(message);
            if (UnityEngine.Application.isEditor)
            {
                if (config.LogMessageReceiving)
                {
                    if (message.SenderBlock != null)
                    {
                        try
                        {
                            Debug.Log(gameObject.name + " / " + logic.logicName
                                + " 收到来自 "
                                + message.SenderGameObject
                                + " 的UBMessage / " + message.Title
                                + " / " + message.senderLogic.logicName
                                + " / " + message.SenderBlock.id+" 附加:"+message.Attachment +" @ "+Time.renderedFrameCount);
                            }catch(Exception e)
                        {
                            // If building the combined log line throws, each part is logged on its
                            // own, so the null field can be identified.
                            Debug.Log(message);
                            Debug.Log(message.SenderGameObject);
                            Debug.Log(message.senderLogic);
                            Debug.Log(message.SenderBlock);
                            Debug.Log(message.Attachment);
                            Debug.LogError(e);
                        }
                    }
                    else
                    {
                        Debug.Log(
                            name + " 收到来自未知(可能是UI)来源的消息 " 
                            + message.Title + " / "+message.Attachment);
                    }

                }
            }
        }

        public void SendUblocklyMessage(string msg)
        {
            // Sends with an empty attachment rather than null.
            SendUblocklyMessage(msg, "");
        }

        /// <summary>
        /// 时尚发送UblocklyMessage消息，msg/attachment，msg是标题，attachment是附加信息
        /// </summary>
        /// <param name="msg"></param>
        public void SendUblocklyMessageSplited(string msg)
        {
            // Splitting with a count of 2 splits only at the first '/'. "Open/door/left" gives
            // title "Open" and attachment "door/left", "a/" gives "a" and "", and a string without
            // '/' becomes the whole title with an empty attachment.
            string[] lst = msg.Split(new char[] { '/' }, 2);
            if (lst.Length == 2)
            {
                SendUblocklyMessage(lst[0], lst[1]);
            }
            else
            {
                SendUblocklyMessage(msg, "");
            }
        }

        public void SendUblocklyMessage(string msg, string attachment)
        {
            // Delivers the message to this component only. The component is not added to
            // NoticeToCheckMessage.
            AddMessage(new UBMessage(msg, null, logic, gameObject,attachment));
        }

        /// <summary>
        /// _split版本
        /// </summary>
        /// <param name="msg"></param>
        public void SendUblocklyMessageToAllComponentsSplited(string msg)
        {
            // Uses the same first-'/' split as SendUblocklyMessageSplited.
            string[] strList = msg.Split(new char[] { '/' }, 2);
            if (strList.Length == 2)
            {
                SendUblocklyMessageToAllComponents(strList[0], strList[1]);
            }
            else
            {
                SendUblocklyMessageToAllComponents(msg, "");
            }
        }

        public void SendUblocklyMessageToAllComponents(string msg)
        {
            SendUblocklyMessageToAllComponents(msg, "");
        }

        public void SendUblocklyMessageToAllComponents(string msg,string attachment)
        {
            // Each component on this GameObject, including disabled ones and this one, gets its
            // own UBMessage instance that names this behaviour's Logic as the sender.
            var coms = gameObject.GetComponents<UBlockBehaviour>();
            foreach (var com in coms)
            {
                com.AddMessage(new UBMessage(msg, null, logic, gameObject, attachment));
            }
        }

        /// <summary>
        /// 通过名称查找一个Ublockly信使
        /// </summary>
        /// <returns>返回查找到的UBMessage</returns>
        /// <param name="title">Title.</param>
        public UBMessage GetMessage(string title)
        {
            foreach (var m in ReceivedMessages)
            {
                if (m.Title == title)
                {
                    // The oldest matching message is consumed. Returning right after Remove means
                    // the modified list is never enumerated again.
                    ReceivedMessages.Remove(m);
                    return m;
                }
            }
            return null;
        }

        /// <summary>
        /// 是否拥有指定的信息
        /// </summary>
        /// <returns><c>true</c>, if message was hased, <c>false</c> otherwise.</returns>
        /// <param name="title">Title.</param>
        public bool HasMessage(string title)
        {
            // Unlike GetMessage, this check leaves the message in the list.
            foreach (var m in ReceivedMessages)
            {
                if (m.Title == title)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 清除所有信息
        /// </summary>
        public void ClearMessages()
        {
            ReceivedMessages = new LinkedList<UBMessage>();
        }

        public void ClearMessages(string title)
        {
            // Next is read before Remove, because a removed node no longer links to the rest of
            // the list. Null entries are removed along with the matching titles.
            var n = ReceivedMessages.First;
            while (n != null)
            {
                var next = n.Next;
                if (n.Value == null || n.Value.Title == title)
                {
                    ReceivedMessages.Remove(n);
                }
                n = next;
            }
        }

        public string GetStateName()
        {
            // Unity's bool conversion is false for a destroyed State as well as for null.
            if (currentState)
            {
                return currentState.name;
            }
            return null;
        }

        #region 生命周期函数 回调
        private void FixedUpdate()
        {
            if (FixedUpdateCallBacks != null)
            {
                try
                {
                    FixedUpdateCallBacks();
                }
                catch (Exception e)
                {
                    // Unlike HandleEvent, this path does not swallow errors: they are rethrown as
                    // UBlockExecuteException with no block attached.
                    throw new UBlockExecuteException(this,null, e);
                }
            }
        }
        /// <summary>
        /// This and the callbacks below forward Unity's message as an event of the same name,
        /// passing the callback argument as the payload when there is one. During dispatch the
        /// State reads it with DequeueEvent or ClearEvent. Here layerIndex is passed as a boxed
        /// int.
        /// </summary>
        private void OnAnimatorIK(int layerIndex)
        {
            HandleEvent("OnAnimatorIK", layerIndex);
        }
        private void OnAnimatorMove()
        {
            HandleEvent("OnAnimatorMove");
        }
        private void OnApplicationFocus(bool focus)
        {
            HandleEvent("OnApplicationFocus", focus);
        }
        private void OnApplicationPause(bool pause)
        {
            HandleEvent("OnApplicationPause", pause);
        }
        private void OnApplicationQuit()
        {
            HandleEvent("OnApplicationQuit");
        }
        private void OnAudioFilterRead(float[] data, int channels)
        {
        }
        private void OnBecameInvisible()
        {
            HandleEvent("OnBecameInvisible");
        }
        private void OnBecameVisible()
        {
            HandleEvent("OnBecameVisible");
        }
        private void OnBeforeTransformParentChanged()
        {
            HandleEvent("OnBeforeTransformParentChanged");
        }
        private void OnCanvasGroupChanged()
        {
            HandleEvent("OnCanvasGroupChanged");
        }
        private void OnCollisionEnter(Collision collision)
        {
            HandleEvent("OnCollisionEnter", collision);
        }
        private void OnCollisionEnter2D(Collision2D collision)
        {
            HandleEvent("OnCollisionEnter2D", collision);
        }
        private void OnCollisionExit(Collision collision)
        {
            HandleEvent("OnCollisionExit", collision);
        }
        private void OnCollisionExit2D(Collision2D collision)
        {
            HandleEvent("OnCollisionExit2D", collision);
        }
        private void OnCollisionStay(Collision collision)
        {
            HandleEvent("OnCollisionStay", collision);
        }
        private void OnCollisionStay2D(Collision2D collision)
        {
            HandleEvent("OnCollisionStay2D", collision);
        }
        private void OnConnectedToServer()
        {
            HandleEvent("OnConnectedToServer");
        }
        private void OnControllerColliderHit(ControllerColliderHit hit)
        {
            HandleEvent("OnControllerColliderHit", hit);
        }
        /// <summary>
        /// Also fires when EnableLogic disables the component; with no Logic assigned, HandleEvent
        /// returns at its null check.
        /// </summary>
        private void OnDisable()
        {
            HandleEvent("OnDisable");
        }
        private void OnDrawGizmos()
        {
        }
        private void OnDrawGizmosSelected()
        {
        }
        private void OnGUI()
        {

        }
        private void OnJointBreak(float breakForce)
        {
            HandleEvent("OnJointBreak", breakForce);
        }
        private void OnJointBreak2D(Joint2D joint)
        {
            HandleEvent("OnJointBreak2D", joint);
        }
        private void OnMouseDown()
        {
            HandleEvent("OnMouseDown");
        }
        private void OnMouseDrag()
        {
            HandleEvent("OnMouseDrag");
        }
        private void OnMouseEnter()
        {
            HandleEvent("OnMouseEnter");
        }
        private void OnMouseExit()
        {
            HandleEvent("OnMouseExit");
        }
        private void OnMouseOver()
        {
            HandleEvent("OnMouseOver");
        }
        private void OnMouseUp()
        {
            HandleEvent("OnMouseUp");
        }
        private void OnMouseUpAsButton()
        {
            HandleEvent("OnMouseUpAsButton");
        }
        private void OnParticleCollision(GameObject other)
        {
            HandleEvent("OnParticleCollision", other);
        }
        private void OnParticleTrigger()
        {
            HandleEvent("OnParticleTrigger");
        }
        private void OnPostRender()
        {
            HandleEvent("OnPostRender");
        }
        private void OnPreCull()
        {
            HandleEvent("OnPreCull");
        }
        private void OnPreRender()
        {
            HandleEvent("OnPreRender");
        }
        private void OnRectTransformDimensionsChange()
        {
            HandleEvent("OnRectTransformDimensionsChange");
        }
        private void OnRectTransformRemoved()
        {
            HandleEvent("OnRectTransformRemoved");
        }
        private void OnRenderImage(RenderTexture source, RenderTexture destination)
        {
        }
        private void OnRenderObject()
        {
            HandleEvent("OnRenderObject");
        }
        private void OnServerInitialized()
        {
            HandleEvent("OnServerInitialized");
        }
        private void OnTransformChildrenChanged()
        {
            HandleEvent("OnTransformChildrenChanged");
        }
        private void OnTransformParentChanged()
        {
            HandleEvent("OnTransformParentChanged");
        }
        private void OnTriggerEnter(Collider other)
        {
            HandleEvent("OnTriggerEnter", other);
        }
        private void OnTriggerEnter2D(Collider2D collision)
        {
            HandleEvent("OnTriggerEnter2D", collision);
        }
        private void OnTriggerExit(Collider other)
        {
            HandleEvent("OnTriggerExit", other);
        }
        private void OnTriggerExit2D(Collider2D collision)
        {
            HandleEvent("OnTriggerExit2D", collision);
        }
        private void OnTriggerStay(Collider other)
        {
            HandleEvent("OnTriggerStay", other);
        }
        private void OnTriggerStay2D(Collider2D collision)
        {
            HandleEvent("OnTriggerStay2D", collision);
        }
        private void OnValidate()
        {
        }
        private void OnWillRenderObject()
        {
            HandleEvent("OnWillRenderObject");
        }
        /// <summary>
        /// When the component is first added, logic is still unset, so this event returns at
        /// HandleEvent's null check.
        /// </summary>
        private void Reset()
        {
            HandleEvent("Reset");
        }


        #endregion





    }
}
