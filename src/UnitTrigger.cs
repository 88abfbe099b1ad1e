/*
 * Passes each 3D collider entering its trigger to delMessage, when one is set.
 */
using UnityEngine;

public class UnitTrigger : MonoBehaviour
{
    public eTriggerType TriggerType;
    public DelMessageDelivery delMessage;

    private void OnTriggerEnter(Collider other) {
        delMessage?.Invoke(other);
    }
}
