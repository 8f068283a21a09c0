/*
 * Helpers for the editor's HTTP handlers: reading a request body, writing a response, and keeping
 * block XML on disk. The XML lives in .usrc files under UblocklyData/usrc/ in the folder above
 * Application.dataPath, one per SN, each a BinaryFormatter-serialized Dictionary<string,string>
 * from key to XML. LoadData and SaveData read or merge one key, LoadAllData reads every file, and
 * the two SaveAs methods copy entries to new SNs while rewriting SNs inside the XML. Every
 * formatter uses UsrcSerializationBinder, which refuses types other than string dictionaries and
 * their parts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using UnityEngine;

namespace UblocklyEditor.Http{
    public class HttpUtil
    {
        /// <summary>
        /// Reads the whole body as UTF-8 regardless of the declared charset and closes the input
        /// stream, so a second call on the same request reads a closed stream.
        /// </summary>
        public static string GetString(HttpListenerContext ctx){
            int len = (int)(ctx.Request.ContentLength64);
            byte[] bytes = new byte[len];
            Encoding encoding = Encoding.UTF8;
            StreamReader reader = new StreamReader(ctx.Request.InputStream,encoding);
            string postParam=reader.ReadToEnd();
            ctx.Request.InputStream.Close();
            reader.Close();
            return postParam;
        }

        /// <summary>
        /// A null msg sends an empty body; the length is set before writing because headers go out
        /// with the first written bytes, and neither the stream nor the response is closed here.
        /// </summary>
        public static void SendString(HttpListenerResponse response,string msg,string contentType){
            response.ContentType=contentType;
            byte[] buffer = System.Text.Encoding.UTF8.GetBytes(msg==null?"":msg);
            response.ContentLength64=buffer.Length;
            Stream output = response.OutputStream;
            output.Write(buffer,0,buffer.Length);
        }

        /// <summary>
        /// Application.dataPath is the Assets folder, so its parent is the project root; the folder
        /// is created when missing, so callers get an existing directory.
        /// </summary>
        private static string GetRootSubPath(string subPath){
            string rootPath = System.IO.Path.GetDirectoryName(Application.dataPath);
            string msgFilePath= System.IO.Path.Combine(rootPath,subPath);
            if(!Directory.Exists(msgFilePath)){
                Directory.CreateDirectory(msgFilePath);
            }
            return msgFilePath;
        }

        private static string GetUsrcFilePath(string SN){
            string folder = Path.GetFullPath(GetRootSubPath("UblocklyData/usrc/"));
            // The trailing separator matters for the check below: ../usrc_old/a resolves to
            // UblocklyData/usrc_old/a.usrc, which does not start with usrc plus a separator and is
            // rejected.
            if(!folder.EndsWith(Path.DirectorySeparatorChar.ToString()) && !folder.EndsWith(Path.AltDirectorySeparatorChar.ToString())){
                folder+=Path.DirectorySeparatorChar;
            }
            string fullPath = Path.GetFullPath(folder+SN+".usrc");
            // Any SN resolving outside the folder, such as ../x, throws ArgumentException; the
            // prefix test ignores case.
            if(!fullPath.StartsWith(folder,StringComparison.OrdinalIgnoreCase)){
                throw new ArgumentException("Invalid SN: "+SN);
            }
            return fullPath;
        }

        private static BinaryFormatter CreateFormatter(){
            BinaryFormatter binaryFormatter = new BinaryFormatter();
            // Setting the binder on every formatter routes all deserialization in this class
            // through the type check in UsrcSerializationBinder.
            binaryFormatter.Binder = new UsrcSerializationBinder();
            return binaryFormatter;
        }

        /// <summary>
        /// Returns null when the file or key is missing or reading fails, including a binder
        /// rejection or a file holding another type; such failures are logged as errors. An invalid
        /// SN throws, since the path is built outside the try.
        /// </summary>
        public static string LoadData(string SN,string key){
            string filename = GetUsrcFilePath(SN);
            if(System.IO.File.Exists(filename)){
                try{
                    using (Stream stream = new FileStream(filename,FileMode.Open,FileAccess.Read))
                    {
                        BinaryFormatter binaryFormatter = CreateFormatter();
                        var usrc=(Dictionary<string,string>)binaryFormatter.Deserialize(stream);
                        stream.Close();
                        var skey=key;
                        if(usrc.ContainsKey(skey)){
                            return usrc[skey];
                        }
                    }
                }catch(System.Exception wr){
                    UnityEngine.Debug.LogError(wr);
                }
            }
            return null;
        }
        public static Dictionary<string,Dictionary<string,string>> LoadAllData(){
            DirectoryInfo directoryInfo = new DirectoryInfo(GetRootSubPath("UblocklyData/usrc/"));
            if(!directoryInfo.Exists){
                return null;
            }else{
                Dictionary<string,Dictionary<string,string>> result = new Dictionary<string,Dictionary<string,string>>();
                BinaryFormatter binaryFormatter = CreateFormatter();
                FileInfo[] usrcs= directoryInfo.GetFiles("*.usrc");
                foreach(var usc in usrcs){
                    try{
                        using (Stream stream = new FileStream(usc.FullName,FileMode.Open,FileAccess.Read))
                        {
                            var usrc=(Dictionary<string,string>)binaryFormatter.Deserialize(stream);
                            stream.Close();
                            // The key is the file name without its five-character .usrc extension,
                            // so abc.usrc is stored as abc; unreadable files are logged and
                            // skipped.
                            result.Add(usc.Name.Substring(0,usc.Name.Length-5),usrc);
                        }
                    }catch(System.Exception wr){
                        UnityEngine.Debug.LogWarning(wr);
                    }
                }
                return result;
            }
        }
    
        /// <summary>
        /// Read-modify-write of one key: an existing value is overwritten and the whole dictionary
        /// rewritten with FileMode.Create, which truncates. If the old file cannot be read, saving
        /// starts from an empty dictionary, so the rewrite keeps only this key.
        /// </summary>
        public static void SaveData(string SN,string key,string value){
            string filename = GetUsrcFilePath(SN);
            Dictionary<string,string> usrc;
            BinaryFormatter binaryFormatter = CreateFormatter();

            if(File.Exists(filename)){
                try{
                    using (Stream stream = new FileStream(filename,FileMode.Open,FileAccess.Read))
                    {
                        usrc=(Dictionary<String,string>)binaryFormatter.Deserialize(stream);
                        stream.Close();
                    }
                }catch(System.Exception wr){
                    UnityEngine.Debug.LogWarning("保存异常："+SN+"\n"+key);
                    UnityEngine.Debug.LogWarning(wr);
                    usrc=new Dictionary<string, string>();
                }
            }else{
                usrc=new Dictionary<string, string>();
            }
            usrc[key]=value;
            using (Stream stream = new FileStream(filename,FileMode.Create,FileAccess.Write))
            {
                binaryFormatter.Serialize(stream,usrc);
                stream.Flush();
                stream.Close();
            }
        }

        public static void SaveFile(string filePath ,string fileName, string content){
            filePath = GetRootSubPath(filePath)+fileName;
            try{
                FileMode fm=FileMode.Truncate;
                if(!File.Exists(filePath)){
                    fm=FileMode.Create;
                }
                using (Stream stream = new FileStream(filePath,fm,FileAccess.Write))
                {
                    // Encoding.GetBytes never emits the preamble, so the file starts with the text
                    // itself; errors are logged with the content and not rethrown.
                    var bs= new System.Text.UTF8Encoding(true).GetBytes(content);
                    stream.Write(bs,0,bs.Length);
                    stream.Flush();
                    stream.Close();
                }
            }catch(System.Exception wr){
                UnityEngine.Debug.LogWarning("保存文件异常：" + content);
                UnityEngine.Debug.LogWarning(wr);
            }
        }

        /// <summary>
        /// Returns an empty string when the file is missing; a byte-order mark in the file stays in
        /// the result as U+FEFF.
        /// </summary>
        public static string LoadFile(string filePath ,string fileName){
            filePath = GetRootSubPath(filePath)+fileName;
            string result="";
            if(File.Exists(filePath)){
                using (Stream stream = new FileStream(filePath,FileMode.Open,FileAccess.Read))
                {
                    int byteLength =(int)stream.Length;
                    byte[] readBytes=new byte[byteLength];
                    stream.Read(readBytes,0,readBytes.Length);
                    result = Encoding.UTF8.GetString(readBytes);
                    stream.Close();
                }
            }
            return result;
        }

        /// <summary>
        /// Copies the state entries of one logic's .usrc file to a new file named by SN_copy. The
        /// map must contain state_sn_map and ufun_sn_map, mapping old SNs to new ones; only keys
        /// listed in state_sn_map are copied, each under its new SN. Nothing is written when the
        /// source file is missing, and a read failure is logged and rethrown before the copy is
        /// created.
        /// </summary>
        public static void logicStateXmlDataSaveAs(string SN,string SN_copy,Dictionary<string,Dictionary<string,string>> state_ufun_sn_map){
            string filename = GetUsrcFilePath(SN);
            if(File.Exists(filename)){
                BinaryFormatter binaryFormatter = CreateFormatter();
                Dictionary<string,string> new_usrc = new Dictionary<string, string>();
                try{
                    using (Stream stream = new FileStream(filename,FileMode.Open,FileAccess.Read))
                    {
                        Dictionary<string, string> old_usrc =(Dictionary<String,string>)binaryFormatter.Deserialize(stream);
                        stream.Close();

                        var state_sn_map=state_ufun_sn_map["state_sn_map"];
                        var ufun_sn_map=state_ufun_sn_map["ufun_sn_map"];
                        foreach(var keyPair_sn in state_sn_map.Keys){
                            var xmldata=old_usrc.ContainsKey(keyPair_sn)?old_usrc[keyPair_sn]:null;
                            if(xmldata!=null){
                                //替换所有索引
                                foreach(var keyPair_state in state_sn_map.Keys){
                                    var state_sn_value = state_sn_map[keyPair_state];
                                    // Replacement is by raw substring in map order, so a mapping
                                    // s1 to s9 also turns s10 into s90.
                                    xmldata=xmldata.Replace(keyPair_state,state_sn_value);
                                }
                                // ufun_sn_map may be null here, which skips function SN rewriting;
                                // state_sn_map may not.
                                if(ufun_sn_map!=null){
                                    foreach(var keyPair_func in ufun_sn_map.Keys){
                                        var state_func_value=ufun_sn_map[keyPair_func];
                                        xmldata=xmldata.Replace(keyPair_func,state_func_value);
                                    }
                                }
                                var new_sn=state_sn_map[keyPair_sn];
                                new_usrc.Add(new_sn,xmldata);
                            }
                        }
                        
                    }
                }catch(System.Exception wr){
                    UnityEngine.Debug.LogWarning(wr);
                    throw;
                }
                string filename_new = GetUsrcFilePath(SN_copy);
                using (Stream stream = new FileStream(filename_new,FileMode.Create,FileAccess.Write)){
                    binaryFormatter.Serialize(stream,new_usrc);
                    stream.Flush();
                    stream.Close();
                }
            }
        }

        /// <summary>
        /// Copies each function's .usrc file listed in ufun_sn_map to a file named and keyed by its
        /// new SN, with the same state and function SN rewriting. Functions without a file are
        /// skipped. The first failure is logged and rethrown, ending the loop, so copies made
        /// before it remain on disk.
        /// </summary>
        public static void logicFuncXmlDataSaveAs(Dictionary<string,Dictionary<string,string>> state_ufun_sn_map){
            var state_sn_map = state_ufun_sn_map["state_sn_map"];
            var ufun_sn_map = state_ufun_sn_map["ufun_sn_map"];
            BinaryFormatter binaryFormatter = CreateFormatter();

            foreach(var keyPair_sn in ufun_sn_map.Keys){
                string filename = GetUsrcFilePath(keyPair_sn);
                if(File.Exists(filename)){
                    Dictionary<string,string> new_usrc = new Dictionary<string, string>();
                    var new_sn=ufun_sn_map[keyPair_sn];
                    try{
                        using (Stream stream = new FileStream(filename,FileMode.Open,FileAccess.Read))
                        {
                            Dictionary<string, string> old_usrc =(Dictionary<String,string>)binaryFormatter.Deserialize(stream);
                            stream.Close();
                            // The indexer throws KeyNotFoundException when the file lacks an entry
                            // under its own SN, which fails the whole call.
                            var xmldata=old_usrc[keyPair_sn];
                            if(xmldata!=null){
                                //替换所有索引
                                foreach(var keyPair_state in state_sn_map.Keys){
                                    var state_sn_value=state_sn_map[keyPair_state];
                                    xmldata=xmldata.Replace(keyPair_state,state_sn_value);
                                }
                                foreach(var keyPair_func in ufun_sn_map.Keys){
                                    var state_func_value=ufun_sn_map[keyPair_func];
                                    xmldata=xmldata.Replace(keyPair_func,state_func_value);
                                }
                                new_usrc.Add(new_sn,xmldata);
                            }
                        }
                    }catch(System.Exception wr){
                        UnityEngine.Debug.LogWarning(wr);
                        throw;
                    }

                    string filename_new = GetUsrcFilePath(new_sn);
                    using (Stream stream = new FileStream(filename_new,FileMode.Create,FileAccess.Write)){
                        binaryFormatter.Serialize(stream,new_usrc);
                        stream.Flush();
                        stream.Close();
                    }
                }
            }
        }
    }

    /// <summary>
    /// 只允许反序列化字符串字典相关的类型
    /// </summary>
    internal sealed class UsrcSerializationBinder:SerializationBinder{
        /// <summary>
        /// Type.GetType is told not to throw, so an unknown type and a disallowed one both end in
        /// SerializationException, which stops Deserialize.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName){
            Type type = Type.GetType(typeName+", "+assemblyName,false);
            if(type!=null && IsAllowed(type)){
                return type;
            }
            throw new SerializationException("Type not allowed: "+typeName);
        }

        /// <summary>
        /// Allows string, then only core-library types: arrays by element type, string equality
        /// comparers, and Dictionary or KeyValuePair whose type arguments are all string. These are
        /// what a serialized Dictionary&lt;string,string&gt; holds, its pairs as a
        /// KeyValuePair&lt;string,string&gt; array plus its comparer; Dictionary&lt;string,int&gt;
        /// or List&lt;string&gt; are refused.
        /// </summary>
        private static bool IsAllowed(Type type){
            if(type==typeof(string)){
                return true;
            }
            if(type.Assembly!=typeof(object).Assembly){
                return false;
            }
            if(type.IsArray){
                return IsAllowed(type.GetElementType());
            }
            if(typeof(IEqualityComparer<string>).IsAssignableFrom(type)){
                return true;
            }
            if(!type.IsGenericType){
                return false;
            }
            foreach(Type arg in type.GetGenericArguments()){
                if(arg!=typeof(string)){
                    return false;
                }
            }
            Type definition = type.GetGenericTypeDefinition();
            return definition==typeof(Dictionary<,>) || definition==typeof(KeyValuePair<,>);
        }
    }
}
