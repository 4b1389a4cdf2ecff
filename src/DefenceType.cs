/// <summary>
/// Defence goal: outlasting the timer triggers the shared win action, while start and shots do
/// nothing.
/// </summary>
public class DefenceType : AbstractType
{
    public DefenceType(): base()
    { }

    public override void gameStart()
    {
        
    }

    public override void timerFinished()
    {
        GameManager.instance.doWinAction();
    }

    public override void shotEvent(string info)
    { 
        
    }

}
