/*
 * Keeps the current user's identity and chosen car as static state shared across the stages.
 * level1 or the debug pick fills the launch values. init later copies profile fields from the user
 * search reply.
 */
using MyLog;
using UnityEngine;

// 유저 정보 클래스
public class user {
    public static user instance;
    public static string scene;
    public static string CarName;
    public static string _Id;
    // 세션 테이블 pk
    public static string session;
    // 로그인할떄 사용하는 토큰
    public static string Token;
    // 로그인 방식
    public static string LoginMethod;
    // 이메일
    public static string Email;
    // 프로필 이미지 주소
    public static string ProfileImgUrl;
    // 이름
    public static string Name;
    private user () {

    }

    /// <summary>
    /// Every field is read from the nested content object. level2 calls this only after both of its
    /// requests have replied.
    /// </summary>
    public static void init (JSONObject json) {
        // 이메일
        Email = json["content"]["email"].str;
        // 이름
        Name = json["content"]["name"].str;
        // 로그인 방식
        LoginMethod = json["content"]["login_method"].str;
        // 프로필 이미지
        ProfileImgUrl = json["content"]["profile_img_url"].str;

    }
}
