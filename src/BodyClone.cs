/*
 * Declares a MonoBehaviour whose methods all have empty bodies, so calling any of them, directly
 * or by name, returns without changing state, playing sound or spawning anything.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using Spine;
public class BodyClone : MonoBehaviour
{
    /// <summary>
    /// Unity's by-name messaging, such as SendMessage and animation events, can reach private
    /// methods like this one, so the private modifier does not stop those callers.
    /// </summary>
    void CallVibration()
    {

    }
    void OnAttack()
    {

    }
    void MathfDameA1()
    {

    }
    void MathfDameA2()
    {

    }
    void MathfDameA3()
    {

    }
    void MathfDameJA1()
    {

    }
    void MathfDameJA2()
    {

    }
    void MathfDameDA1()
    {

    }
    void MathfDameS1()
    {

    }
    void MathfDameS2()
    {

    }
    void MathfDameS3()
    {

    }
    /// <summary>
    /// The string parameter is ignored; any name passed in is accepted and dropped.
    /// </summary>
    void CreateSlashAttck(string name)
    {

    }
    /// <summary>
    /// Public, so other scripts may call it directly; like every method here it does nothing.
    /// </summary>
    public void OpenFottStep()
    {

    }
    public void CallSkill1()
    {

    }
    void CreateSlashSkill1(string name)
    {

    }
    void CreateSlashSkillSword1(string name)
    {

    }
    void CreateEffHandSkill3(string name)
    {
    }
    void CreateSlashSkill3(string name)
    {

    }
    void ChangeAcceptAttack()
    {

    }
    void CheckOutAttack()
    {
    }
    void OutAttack()
    {

    }
    void CallSkill3()
    {
    }
    void CallShake()
    {
    }
    void OnHit()
    {


    }
    void OutHit()
    {

    }
    void OnDash()
    {

    }
    void ChangeSpeedDash()
    {
    }
    void OutDash()
    {

    }
    void OnAttackDash()
    {

    }
    void OutAttackDash()
    {
    }
    void OutDie()
    {
    }
    void OnFallIdle()
    {
    }
    void OutFallIdle()
    {
    }
    void OnJumpDown()
    {
    }
    void OnIdle()
    {
    }
    void OnJump()
    {

    }
    void OnAttackJump2()
    {

    }
    void OnAttackJump()
    {

    }
    void CheckAttackJump2()
    {

    }
    void CheckOutAttackJump()
    {
    }
    void CheckOutAttackJump1()
    {
    }
    void OutAttackJump()
    {

    }
    void OutJumpFall()
    {

    }
    void OnRun()
    {
    }
    void OnSkill()
    {
    }
    void OutSkill()
    {

    }
    void ChangeCanOutSkill()
    {

    }
    public void CheckMaxSkill2()
    {
    }
    /// <summary>
    /// Takes an animation name but stores it nowhere, so the value passed is discarded.
    /// </summary>
    void ChangeCurrentAnimation(string value)
    {
    }
    void ChangeTimeScaleSkill1(float value)
    {
    }
    void AddForceSkill3()
    {

    }
    void OffForceSkill3()
    {

    }
    void OutInit()
    {

    }
    /// <summary>
    /// The force value is accepted and discarded.
    /// </summary>
    public void AddForceAttack(float value)
    {
    }
    void OutPush()
    {

    }
    void TimeScale1()
    {
    }
    void OpenAttk(int index)
    {
    }
    void OpenTalk(int index)
    {

    }
}
