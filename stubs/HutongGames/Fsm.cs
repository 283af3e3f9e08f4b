// Stand-in for PlayMaker's Fsm: only the type that UpdateHelper.SetDirty takes.
namespace HutongGames.PlayMaker
{
    public class Fsm { }
}
