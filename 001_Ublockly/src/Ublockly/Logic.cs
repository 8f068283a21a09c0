/*
 * A Unity asset that holds one logic graph: its states, its own functions, bound function
 * libraries, arguments and a table mapping variable names to type names. States, functions and
 * arguments are separate ScriptableObject assets kept in lists. They are found by linear scans on
 * name or on SN, the per-asset GUID string assigned in OnEnable. The variable table is a
 * Dictionary, which Unity's serializer skips, so the serialization callbacks pack it into a byte
 * array before saving and unpack it after loading. Clone builds a new logic with fresh function,
 * argument and state instances and records, in a map the caller passes in, each source SN against
 * the SN of its copy.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Linq;
using System.Runtime.Serialization.Formatters;
using Ublockly.Block;
using UnityEngine;

namespace Ublockly {
  

#region Logic

/// <summary>
/// Logic, UBlockly function and StateMachine logic, same action allow triggered by multiple condition.
/// Contain Variables and Functions.
/// </summary>
[Serializable]
[CreateAssetMenu(fileName = "UBlocklyLogic.asset", menuName = "UBlockly/UBlockly Logic", order = 1)]
public class Logic : ScriptableObject, ISerializationCallbackReceiver ,IWithSN{
  
  /// <summary>
  /// Identifier of this asset. It is filled with a new GUID by the first OnEnable that finds it
  /// empty, and returned by GetSN.
  /// </summary>
  [SerializeField]
  private string SN;
  
  /// <summary>
  /// 根节点的状态
  /// </summary>
  [SerializeField]
  private string startState;

  /// <summary>
  /// SN of the state that runs first. AddState points it at a newly added state when it is unset or
  /// no longer resolves, and RemoveState refuses to delete the state it names.
  /// </summary>
  public string StartState
  {
    get { return startState; }
    set { startState = value; }
  }
  
  /// <summary>
  /// Name of logic used in UBlockly plugin. 
  /// </summary>
  [SerializeField]
  public String logicName = "New Logic";
  
  /// <summary>
  /// Version flag.
  /// </summary>
  [SerializeField]
  public int version = 0;
  public Logic CopyedFrom = null;

  /// <summary>
  /// Functions owned by this logic. RemoveFunction and RemoveFunctionBySN destroy the removed asset
  /// as well as unlisting it.
  /// </summary>
  [SerializeField] private List<UFunction> FunctionData = new List<UFunction>();
  [SerializeField] 
  public List<UFunctionLibrary> FuncitonLibs = new List<UFunctionLibrary>();

  /// <summary>
  /// Byte form of Variables, used only for Unity serialization. OnBeforeSerialize rebuilds it, and
  /// OnAfterDeserialize decodes it and then sets it to null.
  /// </summary>
  [SerializeField]
  private byte[] VariablesData = new byte[0];
  
  /// <summary>
  /// Maps each variable name to its type name. Unity does not store this field directly; it
  /// survives saving only through VariablesData.
  /// </summary>
  [NonSerialized]
  Dictionary<string,string> Variables = new Dictionary<string, string>();
  
  [SerializeField]
  private List<ArgumentInfo> Arguments = new List<ArgumentInfo>();
  
  /// <summary>
  /// States in execution order. GetAllState and GetStates both hand out this live list, so edits
  /// made by callers change the logic itself.
  /// </summary>
  [SerializeField]
  private List<State> states = new List<State>();

  public Logic() {

    states = new List<State>();
  }

  #region Editor bind edit part.
    public void OnEnable()
    {
      // An SN is assigned only once, so an asset that already has one keeps it across reloads and
      // stored SN references keep resolving.
      if (string.IsNullOrEmpty(SN))
      {
        SN = Guid.NewGuid().ToString();
      }
      // Re-creates the list when it is null so that the lookups and AddState can iterate it.
      if (states == null)
      {
        states = new List<State>();
      }
    }

  #endregion

  /// <summary>
  /// Get all states in logic which is executed in order.
  /// </summary>
  /// <returns></returns>
  public List<State> GetAllState() {
    return states;
  }



  /// <summary>
  /// Produces the logic name followed by one line per state, writing "null" for empty slots in the
  /// list.
  /// </summary>
  public override string ToString() {
    StringBuilder sb = new StringBuilder("Ublockly.Logic:");
    sb.Append(logicName).AppendLine();
    foreach (State state in states) {
      if (state == null) {
        sb.Append("null").AppendLine();
      } else
        sb = sb.Append(state.ToString()).AppendLine();
    }
    return sb.ToString();
  }


  /// <summary>
  /// Returns the first state whose SN equals sn. A null or empty sn, or no match, gives null.
  /// </summary>
  public State GetStateBySN(string sn)
  {
    if (string.IsNullOrEmpty(sn))
    {
      return null;
    }
    
    foreach (var state in states)
    {
      if (sn == state.GetSN())
      {
        return state;
      }
    }

    return null;
  }
  
  /// <summary>
  /// Same scan as GetStateBySN but matches the Unity object name, so when names repeat the earliest
  /// state in the list wins.
  /// </summary>
  public State GetStateByName(string sName)
  {
    if (string.IsNullOrEmpty(sName))
    {
      return null;
    }
    
    foreach (var state in states)
    {
      if (state.name == sName)
      {
        return state;
      }
    }

    return null;
  }


  public List<State> GetStates()
  {
    return states;
  }

  public void AddState(State s)
  {
    states.Add(s);
    // The start state moves to s when none is set, when the stored SN no longer resolves to a
    // listed state, or when s is the only state. Example: in an empty logic, adding A makes A the
    // start; adding B afterwards leaves A as the start because A still resolves.
    if (startState == null || GetStateBySN(startState) == null || states.Count == 1)
    {
      startState = s.GetSN();
    }
  }

  /// <summary>
  /// Throws for the current start state, so callers must first point StartState elsewhere. Any
  /// other state is unlisted and its asset destroyed.
  /// </summary>
  public void RemoveState(State s)
  {
    if (startState == s.GetSN())
    {
      throw new Exception("启动state不可删除");
    }

    states.Remove(s);
    // allowDestroyingAssets is true, so the State asset itself is deleted, not just the reference
    // to it.
    DestroyImmediate(s, true);
  }
  
  /// <summary>
  /// Returns the first owned function whose Name matches. A null or empty name, or no match, gives
  /// null.
  /// </summary>
  public UFunction GetFunctionByName(string fName)
  {
    if (string.IsNullOrEmpty(fName))
    {
      return null;
    }
    
    foreach (var f in FunctionData)
    {
      if (fName == f.Name)
      {
        return f;
      }
    }


    return null;
  }


  public UFunction GetFunctionBySN(string sn)
  {
    if (string.IsNullOrEmpty(sn))
    {
      return null;
    }
    
    foreach (var f in FunctionData)
    {
      if (sn == f.GetSN())
      {
        return f;
      }
    }


    return null;
  }

  public void AddFunction(UFunction f)
  {
    FunctionData.Add(f);
  }

  public List<UFunction> GetFunctions()
  {
    return FunctionData;
  }

  /// <summary>
  /// Removes and destroys only the first function with this SN, then stops. An unknown SN does
  /// nothing.
  /// </summary>
  public void RemoveFunctionBySN(string sn)
  {
    for (int i = 0; i < FunctionData.Count; i++)
    {
      var f = FunctionData[i];
      if (sn == f.GetSN())
      {
        FunctionData.Remove(f);
        DestroyImmediate(f, true);
        return;
      }
    }
  }
  
  
  public void RemoveFunction(UFunction f)
  {
    FunctionData.Remove(f);
    DestroyImmediate(f, true);
  }

  /// <summary>
  /// Looks the SN up in each bound library in list order and returns the first hit, so an earlier
  /// library shadows later ones. Functions owned by this logic are not searched here.
  /// </summary>
  public UFunction GetFunctionInBindLibs(string fsn)
  {
    if (string.IsNullOrEmpty(fsn))
    {
      return null;
    }
    
    foreach (var lib in FuncitonLibs)
    {
      var uFunction = lib.GetFunctionBySN(fsn);
      if (uFunction != null)
      {
        return uFunction;
      }
    }
    return null;
  }
  
  public void AddArgument(ArgumentInfo ai)
  {
    Arguments.Add(ai);
  }
  
  public List<ArgumentInfo> GetArguments()
  {
    return Arguments;
  }
  
  public ArgumentInfo GetArgumentByName(string arName)
  {
    if (string.IsNullOrEmpty(arName))
    {
      return null;
    }
    
    foreach (var arg in Arguments)
    {
      if (arName == arg.Name)
      {
        return arg;
      }
    }


    return null;
  }
  
  /// <summary>
  /// The first argument with this name is unlisted and destroyed. If no argument matches, nothing
  /// happens.
  /// </summary>
  public void RemoveArgumentByName(string arName)
  {
    for (int i = 0; i < Arguments.Count; i++)
    {
      var arg = Arguments[i];
      if (arName == arg.Name)
      {
        Arguments.Remove(arg);
        DestroyImmediate(arg, true);
        return;
      }
    }
  }
  
  
  public void RemoveArgument(ArgumentInfo ai)
  {
    Arguments.Remove(ai);
    DestroyImmediate(ai, true);
  }
  
  public bool ContainVariableName(string varName)
  {
    return Variables.ContainsKey(varName);
  }

  /// <summary>
  /// Dictionary.Add throws when the name is already present, so callers check ContainVariableName
  /// first.
  /// </summary>
  public void AddVariable(string name, string typeName)
  {
    Variables.Add(name,typeName);
  }

  public Dictionary<string,string> GetVariables()
  {
    return Variables;
  }
  
  /// <summary>
  /// Returns the stored type name, or logs a warning and returns null when the variable is unknown.
  /// </summary>
  public string GetVariableTypeByName(string varName)
  {
    if (Variables.TryGetValue(varName, out var typeName))
    {
      return typeName;
    }
    Debug.LogWarning("no var named :" + varName);
    return null;
  }
  
  public void RemoveVariable(string varName)
  {
    if (Variables.ContainsKey(varName))
    {
      Variables.Remove(varName);
    }
  }
  
  /// <summary>
  /// Same first-hit search across the bound libraries as GetFunctionInBindLibs, applied to custom
  /// data types.
  /// </summary>
  public CustomDataType GetCustomDataTypeInBindLibs(string cdtSN)
  {
    if (string.IsNullOrEmpty(cdtSN))
    {
      return null;
    }

    foreach (var ufl in FuncitonLibs)
    {
      var cdt = ufl.GetCustomDataTypeBySN(cdtSN);
      if (cdt !=null)
      {
        return cdt;
      }
    }
    return null;
  }

  /// <summary>
  /// Packs Variables into VariablesData with BinaryFormatter so Unity can store it. A null or empty
  /// table becomes a zero-length array.
  /// </summary>
  void ISerializationCallbackReceiver.OnBeforeSerialize()
    {
        if (Variables == null || Variables.Count == 0)
        {
            VariablesData = new byte[0];
        }
        else
        {
            MemoryStream stream = new MemoryStream(100); //serialized output in bytes, i.e byte data
            BinaryFormatter formatter = new BinaryFormatter();
            try
            {
                formatter.Serialize(stream, Variables); //serialize the stuff
            }
            catch (SerializationException e)
            {
                Console.WriteLine("Failed to serialize. Reason: " + e.Message);
                throw;
            }
            // Rewinds the stream and copies its full length, so VariablesData holds exactly the
            // serialized bytes.
            stream.Seek(0, SeekOrigin.Begin);
            VariablesData = new byte[stream.Length];
            stream.Read(VariablesData, 0, VariablesData.Length);
        }
    }

    /// <summary>
    /// Restores Variables from VariablesData. A null or zero-length buffer yields an empty table
    /// rather than null.
    /// </summary>
    void ISerializationCallbackReceiver.OnAfterDeserialize()
    {
        if (VariablesData == null || VariablesData.Length == 0)
        {
            Variables = new Dictionary<string, string> ();
        }
        else
        {
            MemoryStream stream = new MemoryStream(VariablesData); 
            BinaryFormatter formatter = new BinaryFormatter();
            Variables = (Dictionary<string, string>)formatter.Deserialize(stream);
        }
        // The buffer is dropped once decoded; OnBeforeSerialize rebuilds it on the next save.
        VariablesData = null;
    }


   

    /// <summary>
    /// Creates a new in-memory Logic holding fresh function, argument and state instances whose
    /// fields are copied from the source. The variable table is copied, and the library list is a
    /// new list over the same library assets. It adds two entries to state_ufun_sn_map, keyed
    /// "ufun_sn_map" and "state_sn_map", each mapping source SNs to clone SNs. Dictionary.Add
    /// throws if either key is already present.
    /// </summary>
    public Logic Clone(Dictionary<string,Dictionary<string,string>> state_ufun_sn_map)
    {
        var logic = ScriptableObject.CreateInstance<Logic>();
        logic.logicName = logicName;
        var ufuncMap = new Dictionary<string, string>();
        
        var functionData = new List<UFunction>();
        foreach (var UFunction in FunctionData)
        {
            // Each function copy is bound to the new logic, and its argument and variable name and
            // type lists are copied into new lists.
            var uf = ScriptableObject.CreateInstance<UFunction>();
            uf.name = UFunction.name;
            uf.Name = UFunction.Name;
            uf.hideFlags = UFunction.hideFlags;
            uf.ReturnTypeFullName = UFunction.ReturnTypeFullName;
            uf.Body = UFunction.Body;
            uf.BindLogic = logic;
            uf.Comment = UFunction.Comment;
            uf.argNames = new List<string>(UFunction.argNames);
            uf.argTypes = new List<string>(UFunction.argTypes);
            uf.varableNames = new List<string>(UFunction.varableNames);
            uf.varableTypes = new List<string>(UFunction.varableTypes);
            functionData.Add(uf);
            // Records the source SN against the new SN. A source SN that appears twice would make
            // Add throw.
            ufuncMap.Add(UFunction.GetSN(),uf.GetSN());
            
        }
        logic.FunctionData = functionData;
        state_ufun_sn_map.Add("ufun_sn_map",ufuncMap);

        logic.FuncitonLibs = new List<UFunctionLibrary>(FuncitonLibs);

        logic.Variables = new Dictionary<string, string>(Variables);
        
        
        List<ArgumentInfo> argums = new List<ArgumentInfo>();
        foreach (var Arg in Arguments)
        {
            // Argument copies carry over name, type name, array flag and null flag.
            var ar = ScriptableObject.CreateInstance<ArgumentInfo>();
            ar.name = Arg.name;
            ar.Name = Arg.Name;
            ar.hideFlags = Arg.hideFlags;
            ar.TypeName = Arg.TypeName;
            ar.IsArray = Arg.IsArray;
            ar.AllowNull = Arg.AllowNull;
            argums.Add(ar);
        }

        logic.Arguments = argums;
        
        var stateSnMap = new Dictionary<string, string>();
        List<State> ssstates = new List<State>();
        foreach (State olds in states)
        {
            var state = ScriptableObject.CreateInstance<State>();
            state.name = olds.name;
            state.hideFlags = olds.hideFlags;
            state.stateBase = olds.stateBase;
            ssstates.Add(state);
            // The start state carries over by matching the source SN. If no state matches, the
            // clone's startState is never assigned here.
            if (olds.GetSN() == startState)
            {
                logic.startState = state.GetSN();
            }
            
            stateSnMap.Add(olds.GetSN(),state.GetSN());
        }

        logic.states = ssstates;
        state_ufun_sn_map.Add("state_sn_map",stateSnMap);

      


        return logic;
    }

    public string GetSN()
    {
      return SN;
    }
}


  #endregion
}
