/*
 * Makes the object a mine that never runs out. Each hit plays a pick sound. On death, the object
 * hides the interaction UI, restores HP to the maximum so the rock stays, stops the current
 * process, and adds each drop id to the backpack, queuing a message for each add that succeeds.
 */
using UnityEngine;

public class Mine_effect : MonoBehaviour
{
    public InteractableObject io;

	void Start()
    {
        io = GetComponent<InteractableObject>();

        io.OnDamageTaken += (InteractableObject obj)=> {
            Sounder.Instance.Play("PickStone");
        };

        io.OnDeath += (InteractableObject obj)=> {
            MainController.Instance.inter_controller.Hide();

            io.HP = io.MaxHP;

            MainController.Instance.BreackProcess();

            foreach(int ior_id in io.gather_info.drop) {
                if(MainController.Instance.player.backpack.Add(new IORef(ior_id))) {
                    MessageQueue.Add(new Message("added", IOCollection.GetInfo(ior_id).icon));
                }
            }
        };
    }
}
