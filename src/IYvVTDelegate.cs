/// <summary>
/// Callback interface whose methods each receive a string message for one SDK response or
/// notification: init, login, logout, mic, real-time voice and recognition.
/// </summary>
public interface IYvVTDelegate
{
    void onSDKInitDidFinish(string msg);
    void onLoginResp(string msg);
    void onLogoutResp(string msg);
    void onChatMicResp(string msg);
    void onSendRealTimeVoiceMessageError(string msg);
    void onRealTimeVoiceMessageNotify(string msg);
    void onMicModeSettingResp(string msg);
    void onMicModeChangeNotify(string msg);
    void onRecognizeFinishResp(string msg);
}
