// Stand-in for Unity's UnityEngine.Experimental.Director.AnimationPlayableUtilities: plays a clip on an animator through a new graph.
namespace UnityEngine.Experimental.Director
{
    public partial class AnimationPlayableUtilities
    {
        public static AnimationClipPlayable PlayClip(Animator animator, AnimationClip clip, out PlayableGraph graph)
        {
            graph = new PlayableGraph { m_State = new PlayableGraph.State { Playing = true } };
            var h = new PlayableHandle { m_State = new PlayableHandle.State { Duration = clip.length, Since = Time.time, Graph = graph.m_State } };
            return new AnimationClipPlayable { m_Handle = h };
        }
    }
}
