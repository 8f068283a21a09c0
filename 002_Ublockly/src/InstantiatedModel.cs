/*
 * Sets up a spawned model for the editor from its catalog fields, then registers it. ClickModel
 * applies the scale and a "type/imageSite/name" name. It attaches a Blockly component with the
 * code and toolbox, and a NameInit holding the metadata, only when the object lacks them, so later
 * calls do not refresh existing ones. It ends with ObjectPool.ListAddObject.
 */
using UnityEngine;

public class InstantiatedModel : MonoSingleton<InstantiatedModel>
{
    private GameObject itemObj;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    //模型实例化
    public void ClickModel(GameObject obj,string id, string _type,string _name,string _imageSite,string objType1,string blocklyCode,string toolbox, Vector3 _scale, GameObject goodsizi, TerrainGrid terrainGrid)
    {
        obj.transform.localScale = _scale;
        obj.name = _type + "/" + _imageSite + "/" + _name;
        if (!obj.GetComponent<CodeWorld.Blockly>())
        {
            CodeWorld.Blockly blockly = obj.AddComponent<CodeWorld.Blockly>();
            blockly.blocklyCode = blocklyCode;
            blockly.toolBox = toolbox;
            blockly.Init();
        }
        if (!obj.GetComponent<NameInit>())
        {
            NameInit nameInit = obj.AddComponent<NameInit>();
            //将生成后的物体赋值给NameInit脚本，再给这个物体挂上显示信息的脚本
            nameInit.goodSizeFather = goodsizi;
            nameInit.terrainGrid1 = terrainGrid;
            nameInit._name = _name;
            nameInit._type = _type;
            nameInit._imagePath = ("Icon/" + _type + "/" + _imageSite);
            // int.Parse throws on a non-numeric id. Enum.Parse throws unless objType1 exactly
            // matches an ObjType name.
            nameInit.id = int.Parse(id);
            nameInit.objType =(ObjType) System.Enum.Parse(typeof(ObjType), objType1);
        }
        // This runs on every call, so calling it again for the same object adds a second list
        // entry.
        ObjectPool.ListAddObject(obj);
    }

 
}
