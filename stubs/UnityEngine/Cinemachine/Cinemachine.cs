// Stand-in for Cinemachine: the virtual camera's follow target, lens and noise stage. Nothing is rendered.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Cinemachine
{
    public struct LensSettings
    {
        public float OrthographicSize;
    }

    public abstract class CinemachineComponentBase : MonoBehaviour { }

    public class CinemachineBasicMultiChannelPerlin : CinemachineComponentBase
    {
        public float m_AmplitudeGain;
    }

    public class CinemachineVirtualCamera : MonoBehaviour
    {
        public LensSettings m_Lens = new LensSettings { OrthographicSize = 5 };
        public Transform Follow { get; set; }
        List<CinemachineComponentBase> stages = new List<CinemachineComponentBase>();

        public T GetCinemachineComponent<T>() where T : CinemachineComponentBase => stages.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Adds to this object and keeps same-stage parts; Cinemachine replaces them, on a hidden
        /// child.
        /// </summary>
        public T AddCinemachineComponent<T>() where T : CinemachineComponentBase
        {
            T stage = gameObject.AddComponent<T>();
            stages.Add(stage);
            return stage;
        }
    }
}
