/*
 * Tracks one active powerup's elapsed and total time. Steam is the share still left, from 1 down
 * to 0, or always 1 when unlimited.
 */
using UnityEngine;

[System.Serializable]
public class Powerup
{
    public Texture2D icon;
    public Powerups powerupType;
    public bool unlimited = false;

    float powerUpTime;
    float totalPowerUpTime;

    
    public float Steam
    {
        get
        {
            if (unlimited)
                return 1f;
            else 
                return 1f - Mathf.Clamp01(powerUpTime / totalPowerUpTime);
        }
    }
    

    public void Reset()
    {
        powerUpTime = 0f;
        // E.g. duration 10, upgrade level 2 and steps 2.5 give 15 s, or 30 s under the
        // PowerupDuration condition.
        totalPowerUpTime = (GameManager.Instance.PowerUpDuration + GameDatabase.Instance.Upgrades[(int)powerupType] * GameManager.Instance.UpgradeSteps)
            * (GameDatabase.Instance.GetCondition(ConditionType.PowerupDuration) ? 2 : 1);
    }

    public void ConsumeSteam()
    {
        // Under the PowerShield condition a shield's clock does not advance.
        if (!GameDatabase.Instance.GetCondition(ConditionType.PowerShield)
            || powerupType != Powerups.Shield)
        {
            powerUpTime += Time.deltaTime;
        }

        if (powerupType == Powerups.JoyRide)
            JoyRideManager.Instance.EndTrail(powerUpTime);
        
        if (powerUpTime >= totalPowerUpTime)
        {
            GameManager.Instance.RemovePowerup(this);

            if (powerupType == Powerups.Shield)
                MissionsManager.Instance.HandleEvent(MissionEventType.ShieldTimeOut, 1);
        }
    }   
}
