/*
 * Ball physics object that spins around z every fixed step, plays an optional floor-touch sound
 * and a delayed spawn sound, and derives its spin from the hit velocity.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class Ball : PhysicObjectBase
{
  public float rotationSpeed = 0;
  private float rotationDirection = 0;

  private string touchFloorSound;

  private void FixedUpdate()
  {
    // Adds direction times speed degrees each fixed step; direction 0 stops the spin but keeps
    // rotationSpeed.
    this.transform.localEulerAngles += new Vector3(0, 0, this.rotationDirection * this.rotationSpeed);
  }

  [ContextMenu("StopRotation")]
  public void StopRotation()
  {
    this.rotationDirection = 0;
  }
  [ContextMenu("SetRotationRight")]
  public void SetRotationRight()
  {
    this.rotationDirection = -1;
  }
  [ContextMenu("SetRotationLeft")]
  public void SetRotationLeft()
  {
    this.rotationDirection = 1;
  }

  public void PlaySpawnAdditionalBallSound()
  {
    StartCoroutine(PlaySpawnAdditionalBallSoundCoroutine());
  }
  IEnumerator PlaySpawnAdditionalBallSoundCoroutine()
  {
    yield return new WaitForSeconds(0.3f);
    AudioController.instance.Play("snd_super_power_extra_or_fake_ball_appear_on_screen");
  }

  public void OnTouchFloor()
  {
    if (string.IsNullOrEmpty(touchFloorSound) == false && string.IsNullOrWhiteSpace(touchFloorSound) == false)
    {
      AudioController.instance.Play(touchFloorSound);
    }
  }

  public void SetOnTouchFloorSound(string soundName)
  {
    touchFloorSound = soundName;
  }
  public void HitBall(Vector3 velocity)
  {
    this.SetVelocity(velocity);
    // The modulo binds before the subtraction, giving 90 minus (angle from up modulo 90): straight
    // up or sideways gives 90 and speed 18, while a 45 degree hit gives 45 and speed 9.
    float degree = 90f - Vector3.Angle(velocity, Vector3.up) % 90f;
    // Positive x gives -1, as SetRotationRight does; Mathf.Sign(0) is 1, so a vertical hit also
    // gets -1.
    rotationDirection = -Mathf.Sign(velocity.x);
    rotationSpeed = degree * 0.2f;
  }
}
