using UnityEngine;

public class RPConfig
{
	// 서버 통신 암호화 키 (32 bytes)
	public const string key = "PLACEHOLDER_SERVER_KEY_32_BYTES_";

	// 플레이어 발자국 카운트 기본값
	public const int PLAYER_FOOT_COUNT = 3;

	// 정령 수 (정령 추가시 업데이트 필수)
	public const int FAIRY_COUNT = 7;

	// 보상 맵 수 (보상 맵 ID - 10001 이 인덱스)
	public const int REWARD_MAP_COUNT = 13;

	public const bool PRINCESS_LAST_MAP_CLEAR = false;
	public const bool MERCHANT_LAST_MAP_CLEAR = false;
	public const bool BOSS_MAP_CLEAR_CHECK = false;

	// 맵 크기(6 ~ 10)별 블록 이동 속도, 가속도
	public static readonly float[] BLOCK_SPEED = { 600f, 560f, 520f, 480f, 440f };
	public static readonly float[] BLOCK_ACC_SPEED = { 1200f, 1120f, 1040f, 960f, 880f };

	// 아이템 사용시 블록 색
	public static readonly Color ITEM_USE_BLOCK_COLOR = new Color(0.5f, 0.5f, 0.5f, 1f);
	public static readonly Color ITEM_USE_BLOCK_COLOR_RESTORE = Color.white;

	// 블록(Block-1 ~ Block-10), 장애물(1 ~ 10) 점수
	public static readonly int[] SCORE_BLOCK = { 10, 10, 10, 10, 10, 10, 10, 10, 10, 10 };
	public static readonly int[] SCORE_OBSTACLE = { 100, 100, 100, 100, 100, 100, 100, 100, 100, 100 };

	// 월드별 마지막 스테이지 ID, 누적 레벨 수(보상 맵 포함), 월드의 레벨 수
	public static readonly int[] WORLD_MAX_STAGE = { 58, 117, 175, 225, 280, 330, 380 };
	public static readonly int[] WORLD_MAX_NUM = { 60, 120, 180, 232, 289, 341, 393 };
	public static readonly int[] WORLD_ALL_NUM = { 60, 60, 60, 52, 57, 52, 52 };

	// 월드맵 친구 네비 간격
	public static readonly Vector3 NAVI_WORLDMAP_GAP = new Vector3(20f, 0f, 0f);
	public static readonly Vector3 NAVI_WORLDMAP_OPEN_GAP = new Vector3(60f, 0f, 0f);

	// 카메라가 플레이어에게 이동하는 시간(초)
	public const float MOVE_CAMERA_TO_PLAYER = 1.0f;
}
