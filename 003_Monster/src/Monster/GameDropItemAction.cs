/*
 * Moves the object to a world position over one second with a DOTween sequence, then destroys it
 * when the move completes.
 */
using System.Linq;
using DG.Tweening;
using FrameWork;
using UnityEngine;

namespace Monster
{
    public class GameDropItemAction : MonoBehaviour
    {
        public void startAction(Vector3 tragetPosition)
        {
            Sequence seq = DOTween.Sequence();
            seq.Append(transform.DOMove(tragetPosition, 1));
            seq.AppendCallback(() => { flyFinish(); });
        }

        private void flyFinish()
        {
            Destroy(this.gameObject);
        }
    }
}
