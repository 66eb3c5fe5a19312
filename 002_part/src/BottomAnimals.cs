/*
 * Plays the tent animals' in and out clips on one Animation, stopping any running clip first so
 * the new one starts from the beginning.
 */
using UnityEngine;

/// <summary>
/// 下画面テントに動物のアニメーションを表示するためのコンポーネント
/// </summary>
public class BottomAnimals : MonoBehaviour
{
    #region SerializeField

    [SerializeField]
    private Animation animalAnim;

    #endregion
    public void PlayIn()
    {
        animalAnim.Stop();
        animalAnim.Play("BottomAnimalsIn");
    }
    public void PlayOut()
    {
        animalAnim.Stop();
        animalAnim.Play("BottomAnimalsOut");
    }
    public void StopAnim()
    {
        animalAnim.Stop();
    }
}
