/*
 * Empty virtual hooks that bot behaviours override as needed.
 */
using UnityEngine;

public class BotAI : MonoBehaviour
{
	public virtual void Setup(Bot bot){}
	public virtual void UpdateAI(Bot bot){}
	public virtual void AnimatorIK(){}
}
