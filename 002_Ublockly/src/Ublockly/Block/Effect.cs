/*
 * Blocks that query, play, stop or spawn particle systems. The gameobject-based blocks resolve
 * their input block, fetch the ParticleSystem component on that object and throw
 * UBlockExecuteErrorException when the block, the object or the component is absent.
 * ParticlesSystemPlay instead takes a ParticleSystem value directly and does nothing when it is
 * absent. PlayParticlesSystemPrefabDestroy clones a particle system at the running object's pose,
 * plays it and schedules its removal.
 */
using System;
using Ublockly;
using UnityEngine;
namespace Ublockly.Block
{
    /// <summary>
    /// Value block that reports whether the particle system on the given object has stopped.
    /// </summary>
    [System.Serializable]
    [Ublockly.BlockAttribute(Ublockly.BlockAttribute.CrossFrameType.Both, env = Ublockly.BlockAttribute.ExecuteEnvironment.Both, Category = "GameObject/Effect", PreviousConnection = null, nextStatement = null,
        ShowdowBlocksXML = "<value name=\"gameobject\"><shadow type = \"Ublockly.Block.SelfGameObject\"></shadow></value>")]
    public class GetParticlesIsStoped : InputValue<bool>
    {
        [UnityEngine.SerializeField]
        [Ublockly.BlockField("gameobject", 1)]
        public InputValue<GameObject> gameObject;
        public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            if (gameObject == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "游戏对象未放入块");
            }
            GameObject go = gameObject.Run(ubb);
            if (go == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "找不到要修改的游戏对象");
            }
            if(go.GetComponent<ParticleSystem>()==null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "游戏对象上缺少粒子系统组件(ParticleSystem)");
            }
            else
            {
                // Reads the isStopped flag of the first ParticleSystem component GetComponent
                // finds on the object.
                return go.GetComponent<ParticleSystem>().isStopped;
            }
        }
    }
    /// <summary>
    /// Starts the particle system on the given object; Play with no arguments also starts child
    /// particle systems.
    /// </summary>
    [System.Serializable]
    [Ublockly.BlockAttribute(Ublockly.BlockAttribute.CrossFrameType.Both, env = Ublockly.BlockAttribute.ExecuteEnvironment.Both, Category = "GameObject/Effect", BlockOrder = 6, ShowdowBlocksXML =
        "<value name=\"gameobject\"><shadow type = \"Ublockly.Block.SelfGameObject\"></shadow></value>")]
    public class GoParticlesSystemPlay : Command
    {
        [UnityEngine.SerializeField]
        [Ublockly.BlockField("gameobject", 1)]
        public InputValue<GameObject> gameObject;

        public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            if (gameObject == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "游戏对象未放入块");
            }
            GameObject go = gameObject.Run(ubb);
            if (go == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "找不到要修改的游戏对象");
            }
            ParticleSystem ps = go.GetComponent<ParticleSystem>();
            if (ps != null)
            {
                ps.Play();
            }
            else
            {
                throw new UBlockExecuteErrorException(ubb, this, "找不到粒子特效组件");
            }
            return false;
        }
    }

    /// <summary>
    /// Stops the particle system on the given object; Stop with no arguments stops emission, lets
    /// live particles finish, and also applies to child systems.
    /// </summary>
    [System.Serializable]
    [Ublockly.BlockAttribute(Ublockly.BlockAttribute.CrossFrameType.Both, env = Ublockly.BlockAttribute.ExecuteEnvironment.Both, Category = "GameObject/Effect", BlockOrder = 6, ShowdowBlocksXML =
    "<value name=\"gameobject\"><shadow  type = \"Ublockly.Block.SelfGameObject\"></shadow></value>")]
    public class GoParticlesSystemStop : Command
    {
        [UnityEngine.SerializeField]
        [Ublockly.BlockField("gameobject", 1)]
        public InputValue<GameObject> gameObject;
        
        public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            if (gameObject == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "游戏对象未放入块");
            }
            GameObject go = gameObject.Run(ubb);
            if (go == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "找不到要修改的游戏对象");
            }
            ParticleSystem ps = go.GetComponent<ParticleSystem>();
            if (ps != null)
            {
                ps.Stop();
            }
            else
            {
                throw new UBlockExecuteErrorException(ubb, this, "找不到粒子特效组件");
            }
            return false;
        }
    }

    /// <summary>
    /// Plays a ParticleSystem given directly as a value; unlike the gameobject-based blocks, an
    /// empty input or a null result is skipped without an exception.
    /// </summary>
    [System.Serializable]
    [Ublockly.BlockAttribute(Ublockly.BlockAttribute.CrossFrameType.Both, env = Ublockly.BlockAttribute.ExecuteEnvironment.Both, Category = "GameObject/Effect", BlockOrder = 6)]
    public class ParticlesSystemPlay : Command
    {
        [UnityEngine.SerializeField]
        
        [Ublockly.BlockField("Particle", 1)]
        public InputValue<ParticleSystem> p;
        public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            if (p != null)
            {
                ParticleSystem p1 = p.Run(ubb);
                if (p1 != null) p1.Play();
            }
            return false;
        }
    }

    /// <summary>
    /// Spawns a copy of a particle system at the running object's world position and rotation with
    /// no parent, plays it, and destroys the copy after one duration.
    /// </summary>
    [System.Serializable]
    [Ublockly.BlockAttribute(Ublockly.BlockAttribute.CrossFrameType.Both, env = Ublockly.BlockAttribute.ExecuteEnvironment.Both, Category = "GameObject/Effect", BlockOrder = 6)]
    public class PlayParticlesSystemPrefabDestroy : Command
    {
        [UnityEngine.SerializeField]
        
        
        [Ublockly.BlockField("Pt", 1)]
        public InputValue<ParticleSystem> Pt;
        public override bool RunInternal(GameObject o, UBlockBehaviour ubb)
        {
            if(Pt == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "未设置粒子系统");
            }
            ParticleSystem p = Pt.Run(ubb);
            if(p == null)
            {
                throw new UBlockExecuteErrorException(ubb, this, "粒子系统为空");
            }
            // o is the object running the block, so the effect appears where that object stands
            // but does not follow it afterwards.
            ParticleSystem ns = UnityEngine.Object.Instantiate<ParticleSystem>(p, o.transform.position, o.transform.rotation);
            ns.Play();
            var main= ns.main;
            // The delay is main.duration, the length of one emission cycle, and particles still
            // alive then are removed with the object; a duration of 1.5 removes the copy 1.5
            // seconds after spawning.
            UnityEngine.Object.Destroy(ns.gameObject, main.duration);
            return false;
        }

    }

}
