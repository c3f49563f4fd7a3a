/*
 * Taking the stairs moves one layer up or down through LayersManager, unless cantBack is set, in
 * which case only the cannot-go-back UI is shown.
 */
using UnityEngine;

public class EventStair : EventBase
{
    public bool goUp = true;
    public bool cantBack=false;
    public GameObject cantBackMessage;
    public override void GoEvent()
    {

       if(cantBack == true)
        {
            UIManager.Instance.ShowCantBackMessageUI();
        }
       else
        {
            if (goUp)
            {
                LayersManager.Instance.UpLayer();
            }
            else
            {
                LayersManager.Instance.DownLayer();
            }
        }
        
    }

    /// <summary>
    /// GoUp climbs without checking cantBack.
    /// </summary>
    public void GoUp()
    {
        LayersManager.Instance.UpLayer();
    }



}
