public partial class MaterialRequestList
{
    protected time.track.logic.Logic Logic => TimeTrackLogic.Logic;
}
