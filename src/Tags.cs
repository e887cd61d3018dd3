/*
 * Gathers tag names as constants so code compares against one shared value; each must match a tag
 * defined in the project.
 */
using UnityEngine;

public class Tags : MonoBehaviour{
	public const string player = "Player";
	public const string building = "Building";
	public const string npc = "NPC";
	public const string tree = "Tree";
	public const string tree_colider = "TreeColider";
	public const string fade_colider = "FadeObstacle";
	public const string camera_obstacle = "CameraObstacle";
	public const string uiCamera = "UICamera";
	public const string mainCanvas = "MainCanvas";
}
