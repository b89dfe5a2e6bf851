using UnityEngine;

/// <summary>
/// Spreads its child mines over the lanes and runs a mine sound while mines are shown. Setup puts
/// child i at row i - 1 in a random column -1, 0 or 1, and TearDown stops the sound.
/// </summary>
public class MineDistributor : TunnelElement {
	
	public AudioSource mineSoundSource;
	
	protected override void Setup() {
		for (int i = 0; i < tunnelElements.Length; i++) {
			tunnelElements[i].transform.localPosition = new Vector3(Random.Range(-1, 2), i - 1, 0);
		}

		if(GameManager.Instance.ShowMines) {
			mineSoundSource.Play();
		}
	}
	
	void TearDown() {
		mineSoundSource.Stop();
	}
	
	protected override void AddActions(TubeSegment parent) {
		base.AddActions(parent);
		parent.AddAction(TearDown);
	}
}
