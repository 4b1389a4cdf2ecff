/// <summary>
/// Training goal: shows a "Training" hint at start and ignores shots.
/// </summary>
public class TrainingType : AbstractType
{
    public TrainingType() : base()
    { }

    public override void gameStart()
    {
        GameManager.showHint("Training");
    }

    public override void shotEvent(string info)
    { 
        
    }

}
