/*
 * Resolves a playable stream URL for a drive file identified by its pick code, and builds the
 * media view model that plays it. The method looks up the drive user's stored credentials and
 * posts the pick code to a download endpoint. If the token is rejected it refreshes the token once
 * and posts again. It then picks this file's URL out of the JSON response, collects and ranks
 * nearby subtitle files, and attaches them to playInfo. It creates the view model and, when the
 * account has a non-zero vip_expire, offers extra resolutions. Every failure path logs and reports
 * a play-fail event before returning a false result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Evtavo.Converters.Extra;
using Evtavo.Services;
using Evtavo.ViewModels;

namespace Evtavo.Helpers;

public partial class NetDiskHelper
{
    private partial class NetDiskClient : NetDiskBase
    {
        /// <summary>
        /// Base-class entry point; it only forwards to the 115-specific resolver, so callers
        /// through NetDiskBase get the same tuple.
        /// </summary>
        public override async Task<(bool, string, MediaViewModel)> CreateMediaViewModelAsync(PlayRelatedInfo playInfo) => await Get115SourceUrlFuncAsync(playInfo);

        /// <summary>
        /// The tuple is (success, reason, view model). Only two failure paths return a non-empty
        /// reason: a rejected token refresh (user-facing message with the user name) and a
        /// non-token error code. Every other failure returns an empty reason and a null model.
        /// </summary>
        public async Task<(bool ret, string fail_reason, MediaViewModel new_vm)> Get115SourceUrlFuncAsync(
            PlayRelatedInfo playInfo)
        {
            // The pick code identifies the file to the download endpoint and is required; with no
            // pick code nothing is requested and the call fails at once.
            var pick_code = playInfo.Base_File_Info.drive_path_info.pick_code;

            if (string.IsNullOrEmpty(pick_code))
            {
                string code_fail_info = "".RTlUx0a5("klyT1cp51W0YQHsTZ7AV7PQFqqnVijdnY5JO82tkn50=");
                LogService.Log(code_fail_info, "NUSZtxEDqcq6+Bmo1J3ETxO+l3qeTLgARq2zQagRmSs=", "8KE5Uqu97Qi98DB6nM7QhEaYhA5sO/k1YLLZn5uX/Xo=", 7755);
                DataReportHelper.SendPlayFailEvent((int)playInfo.MediaType,
                    playInfo.Base_File_Info.drive_path_info.drive_type,
                    "JMZBJlxknXwxFSfbP6aDwB1moDAo8EOke86v/qrjWzI=",
                    code_fail_info);

                return (false, string.Empty, null);
            }


            // Credentials are looked up per drive user, so several accounts can coexist.
            NtHelperRecord.GetDriveAllTokens_RES.M115_credentials creds = await GetM115CredentialsAsync(playInfo.Base_File_Info.drive_path_info.drive_user_id);


            if (creds == null)
            {
                LogService.Log("5J8IKstwxJcJqWtBQeKHDBWEz92OkbATpinyxP9XzrQ=", "NUSZtxEDqcq6+Bmo1J3ETxO+l3qeTLgARq2zQagRmSs=",
                    "8KE5Uqu97Qi98DB6nM7QhEaYhA5sO/k1YLLZn5uX/Xo=", 7764);
                // Clearing the cached credentials forces the next lookup to reload them. The
                // lookup is retried exactly once; a second null ends the call below.
                ClearAllCredentialsInfo();
                creds = await GetM115CredentialsAsync(playInfo.Base_File_Info.drive_path_info.drive_user_id);
            }

            if (creds == null)
            {
                // Message built from the drive user id, so the report shows which account had no
                // credentials.
                string token_fail_info =
                    "Violet7sF9tDixFS1zm4Wzm29u8axDWeU1fCPPn2t6o=".RTlUx0a5("DpcUVXBJ5UKX0mfJoVtcYK7ajLD5P/i6K6/wVsYz9JU=") +
                    $"{playInfo.Base_File_Info.drive_path_info.drive_user_id}" +
                    "pF8c4DL0rXIA8iswqGzT8iAehV+cdHMKMnS61abBPs4=".RTlUx0a5("6aYripj3r81CooBDtJzTKQ==");

                LogService.Log(token_fail_info, "NUSZtxEDqcq6+Bmo1J3ETxO+l3qeTLgARq2zQagRmSs=",
                    "8KE5Uqu97Qi98DB6nM7QhEaYhA5sO/k1YLLZn5uX/Xo=", 7771);
                DataReportHelper.SendPlayFailEvent((int)playInfo.MediaType,
                    playInfo.Base_File_Info.drive_path_info.drive_type,
                    "JMZBJlxknXwxFSfbP6aDwB1moDAo8EOke86v/qrjWzI=",
                    token_fail_info);

                return (false, string.Empty, null);
            }

            var _115_value = ResolveAccessToken(creds);

            var httpClient = new EvtavoHttpClient();
            httpClient.DefaultRequestHeaders.Add("5TeRt1d7Gxc=".RTlUx0a5("BTqWpiD0NwA="), "T6OpCX2g26wsKAYjI55O7Q==".RTlUx0a5("2E84hA/bGfo="));
            httpClient.DefaultRequestHeaders.Authorization =
                new System.Net.Http.Headers.AuthenticationHeaderValue("FWJ9fJ+PDxs=".RTlUx0a5("cGnRThWIE2Q="), _115_value);

            // The request body is a one-field JSON object carrying the pick code. The same content
            // object is sent again on the retry.
            var jsonContent = new StringContent("{\"pick_code\": \"" + pick_code + "\"}");
            jsonContent.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("MaYUZvJVBSg=".RTlUx0a5("fsjqACIwisSWlJB6X2dStQ=="));


            string jsonResponse = string.Empty;

            var cts = new CancellationTokenSource();
            // The first request is cut off after requestTimeoutSeconds.
            cts.CancelAfter(TimeSpan.FromSeconds(requestTimeoutSeconds));
            var URL= "gTdbbAK3xtMxnnq7kGmNA9NR4vL/dRluiEZUg803gLw=".RTlUx0a5("KDQDCuTwKJA=");
            try
            {
                // response holds the Task itself. It is awaited on the next line, and the later
                // .Result reads only return that already-completed value.
                var response = httpClient.PostAsync(URL, jsonContent, cts.Token);

                if ((await response.ConfigureAwait(false)).StatusCode != System.Net.HttpStatusCode.OK)
                {
                    string err_fail_info =
                        "cjIzXUVFgZWzqRxZ1NR83p0rNtG1jbMfo/sLW8TiCoKp6TR/iM9FVdyveEhQVzCY".RTlUx0a5("F8Q0y7v+Kv0=") +
                        response.Result.StatusCode;

                    LogService.Log(err_fail_info, "NUSZtxEDqcq6+Bmo1J3ETxO+l3qeTLgARq2zQagRmSs=",
                        "8KE5Uqu97Qi98DB6nM7QhEaYhA5sO/k1YLLZn5uX/Xo=", 7797);
                    DataReportHelper.SendPlayFailEvent((int)playInfo.MediaType,
                        playInfo.Base_File_Info.drive_path_info.drive_type,
                        "JMZBJlxknXwxFSfbP6aDwB1moDAo8EOke86v/qrjWzI=",
                        err_fail_info);

                    return (false, string.Empty, null);
                }

                // The raw body is kept as text because it is parsed twice: once into
                // DownloadUrlM115_RES and once as a JObject.
                jsonResponse = await response.Result.Content.ReadAsStringAsync();
                LogService.Log("2quLWE292RVkEI3ko+cSPAVwDT8SDWDCVBpdUaZdmERnA5tIA4EBNd7KDKlRssmtK2rvxiFLkkemTw/dNAU70jL4B3DL9dNeBY9I6JCinkI=".RTlUx0a5("eDoEr6554ZKPMg2gnHht4Q==")
                                + pick_code + "9lucT3B64TXn8z5O7S7gar0I1rEG4V3KULZS2MPnraXlUvA3By+WE8ZI7c4PIXWGgxQI8hE8yyCVziOMNhKGwK88XFX2eRYZjMYldXh30u4=".RTlUx0a5("GpF9ea/yOYrdqo4EpajU6w==")
                                + jsonResponse, "NUSZtxEDqcq6+Bmo1J3ETxO+l3qeTLgARq2zQagRmSs=", "8KE5Uqu97Qi98DB6nM7QhEaYhA5sO/k1YLLZn5uX/Xo=", 7802);

                // Drops the reference to the finished request task; nothing after the try block
                // uses it.
                response = null;
            }
            catch (TaskCanceledException orgEx) when (cts.IsCancellationRequested)
            {
                LogService.Log($"s7jrXu/4JKNwF+zNE089lyNsOLAFIhGQ9ZY1b7c7ILNowY38fT3JzQ8n6/3Q2LGBxkfKMLFM/n8sBByEvARXoc++e2GU7tLVJc4xPzvRYY0=".RTlUx0a5("JyzmCDCecc0=") + requestTimeoutSeconds + "DV7xui0hT756LoAWU5krDYSa1RiND81i6WvEfsQf9ntpVan1e0ZIkzt9NRptQTyfKq1M".RTlUx0a5("0Bx7q+/m8f8=") + orgEx.Message + ", pick_code:" + pick_code + ", url:" + URL, "NUSZtxEDqcq6+Bmo1J3ETxO+l3qeTLgARq2zQagRmSs=",
                    "8KE5Uqu97Qi98DB6nM7QhEaYhA5sO/k1YLLZn5uX/Xo=", 7806);
            }
            catch (HttpRequestException httpEx)
            {
                LogService.Log($"G7tSNIi4eWzS5csc0+Zntjn1ZduESF5yn1LZDgMfxsrNkJf7K5fX3Au70/O0e/udK3nuTI6miaveX7EvrzzljSbk+Tx19fiXUr1e+XezmPIbDSv5GB2I2fiZ7nUcnBIFtSWJzETpBH9kgBB9FnY=".RTlUx0a5("hbYMNpFlsFU=") + httpEx?.StatusCode + "S9pt9K0f4M9PFXwUcO8kVkMdEtXCF/4cAXdkMSQSe3g=".RTlUx0a5("wCMbobfu/pw=") + httpEx?.Message + "FeShwPE2YBhFxGi2Hf135ycc++ysSfhvrgNREEkYEZ4=".RTlUx0a5("wCMbobfu/pw=") + httpEx?.Message + "DV7xui0hT756LoAWU5krDYSa1RiND81i6WvEfsQf9ntpVan1e0ZIkzt9NRptQTyfKq1M".RTlUx0a5("0Bx7q+/m8f8=") + pick_code + "EvlBnbDrARiaJld462qbwxNwOLAFIhGQ9ZY1b7c7ILNowY38fT3JzQ8n6/3Q2LGBxkfKMLFM/n8sBByEvARXoc++e2GU7tLVJc4xPzvRYY0=".RTlUx0a5("JyzmCDCecc0=") + URL, "NUSZtxEDqcq6+Bmo1J3ETxO+l3qeTLgARq2zQagRmSs=",
                    "8KE5Uqu97Qi98DB6nM7QhEaYhA5sO/k1YLLZn5uX/Xo=", 7810);
            }
            catch (Exception ex)
            {
                LogService.Log($"5nvbmuXxFhnvP/Txy/3VBHXHhg7J1m+0js1lHdJ8rofMBh8wJ0BmzrvZSbzGvSwA0SBdmQ4aV5k0dDzMvGYNmTrT3Xzb6DqFq6sxPzvRYY0=".RTlUx0a5("J7RJxxfQyBc=") + ex?.Message + "DV7xui0hT756LoAWU5krDYSa1RiND81i6WvEfsQf9ntpVan1e0ZIkzt9NRptQTyfKq1M".RTlUx0a5("0Bx7q+/m8f8=") + pick_code + "EvlBnbDrARiaJld462qbwxNwOLAFIhGQ9ZY1b7c7ILNowY38fT3JzQ8n6/3Q2LGBxkfKMLFM/n8sBByEvARXoc++e2GU7tLVJc4xPzvRYY0=".RTlUx0a5("JyzmCDCecc0=") + URL, "NUSZtxEDqcq6+Bmo1J3ETxO+l3qeTLgARq2zQagRmSs=",
                    "8KE5Uqu97Qi98DB6nM7QhEaYhA5sO/k1YLLZn5uX/Xo=", 7814);
            }

            // Reached after a caught exception, or when the server returned OK with an empty body.
            if (string.IsNullOrEmpty(jsonResponse))
            {
                string details =
                    "S/w9sXYMF4sTlgGLokUfxOk/G/1psuU1isru04FPIdU=".RTlUx0a5("8Co9T6S7KPc=") + pick_code + "EvlBnbDrARiaJld462qbwxNwOLAFIhGQ9ZY1b7c7ILNowY38fT3JzQ8n6/3Q2LGBxkfKMLFM/n8sBByEvARXoc++e2GU7tLVJc4xPzvRYY0=".RTlUx0a5("JyzmCDCecc0=") + URL;
                LogService.Log(details, "NUSZtxEDqcq6+Bmo1J3ETxO+l3qeTLgARq2zQagRmSs=", "8KE5Uqu97Qi98DB6nM7QhEaYhA5sO/k1YLLZn5uX/Xo=", 7819);
                DataReportHelper.SendPlayFailEvent((int)playInfo.MediaType,
                    playInfo.Base_File_Info.drive_path_info.drive_type,
                    "JMZBJlxknXwxFSfbP6aDwB1moDAo8EOke86v/qrjWzI=", details);

                return (false, string.Empty, null);
            }


            // The typed result gives state, code and message. A null here means the body did not
            // map to the response shape.
            var source_json_response = Json.ToObjectAsync<DownloadUrlM115_RES>(jsonResponse);
            if (source_json_response == null)
            {
                string node_details = "QKW/4YkQa6COhK6QTQP7syO1lT99mVJ9Ey5u4tlC3/lt0vW+8z1NmNUce6+uf9IlqDuMkgcKmKNCjSnLJr+GIw==".RTlUx0a5("akbA4DscrhM=") + jsonResponse;
                LogService.Log(node_details, "NUSZtxEDqcq6+Bmo1J3ETxO+l3qeTLgARq2zQagRmSs=", "8KE5Uqu97Qi98DB6nM7QhEaYhA5sO/k1YLLZn5uX/Xo=", 7828);
                DataReportHelper.SendPlayFailEvent((int)playInfo.MediaType,
                    playInfo.Base_File_Info.drive_path_info.drive_type,
                    "JMZBJlxknXwxFSfbP6aDwB1moDAo8EOke86v/qrjWzI=",
                    node_details);

                return (false, string.Empty, null);
            }



            if (!source_json_response.state)//请求错误
            {
                if (source_json_response.code == 40140125 ||
                    source_json_response.code == 40140126)//Token失效了
                {
                    LogService.Log("fR7aF53qcKwqffeEWfyO9YHQyzHT9HgpwPZV+ERI7KWtvsxjTQ7hcAdWIDLYyk0C".RTlUx0a5("yrCCuH6KZJg=") + source_json_response.code, "NUSZtxEDqcq6+Bmo1J3ETxO+l3qeTLgARq2zQagRmSs=", "8KE5Uqu97Qi98DB6nM7QhEaYhA5sO/k1YLLZn5uX/Xo=", 7837);

                    // GetM115TokenAsync yields (code, token). The token is assigned before the
                    // code is checked; a rejected or empty token ends the call right after.
                    var refreshData = await GetM115TokenAsync(creds);
                    var refreshCode = refreshData.Item1;
                    _115_value = refreshData.Item2;
                    // These two refresh codes end the attempt with a reason that names the
                    // account, so the caller can show it to the user.
                    if (refreshCode == 40140116 ||
                        refreshCode == 40140120)
                    {
                        LogService.Log("Hf19kueMHV998pzWfNgOMQw2tGvKN8YziZx2rsun4BP0DekNKj/ScMifLh5Vs6/Y", "NUSZtxEDqcq6+Bmo1J3ETxO+l3qeTLgARq2zQagRmSs=", "8KE5Uqu97Qi98DB6nM7QhEaYhA5sO/k1YLLZn5uX/Xo=", 7841);

                        string ret_user_name = await GetNetDiskUserNameAsync(playInfo
                            .Base_File_Info.drive_path_info.drive_user_id);

                        string node_failureReason =
                            "/NiNWa0nhx5LxN8JDkQM5RJPJBtbeyxJIG0GqnadliIVq56d0b8A/zztE8XmJfOE6bRZkDhSlV/wBBuJqxz1KPi6T3Su8C2HDhzV3CscmDo=".RTlUx0a5("AcUdh2czhw8=") +
                            ret_user_name +
                            "QXxzv6y10uTnKM4Dyj7KiKVwENN9vSMp8AoQePnxEyx/HA==".RTlUx0a5("E8VL3Fgce34=");

                        DataReportHelper.SendPlayFailEvent((int)playInfo.MediaType,
                            playInfo.Base_File_Info.drive_path_info.drive_type,
                            "JMZBJlxknXwxFSfbP6aDwB1moDAo8EOke86v/qrjWzI=", node_failureReason);
                        return (false, node_failureReason, null);
                    }


                    // An accepted code can still come with no token; sending an empty bearer value
                    // would only fail again.
                    if (string.IsNullOrEmpty(_115_value))
                    {
                        string during_failureReason =
                            "/8lH3ByFt0zKSOSWqgYOosD2hAxLl4XKoi7eZvF0Ab2Qw2XANXU+k2wjQB+VFn1T".RTlUx0a5("OdYhVWhGi+Q=");

                        LogService.Log(during_failureReason, "NUSZtxEDqcq6+Bmo1J3ETxO+l3qeTLgARq2zQagRmSs=", "8KE5Uqu97Qi98DB6nM7QhEaYhA5sO/k1YLLZn5uX/Xo=", 7850);
                        DataReportHelper.SendPlayFailEvent((int)playInfo.MediaType,
                            playInfo.Base_File_Info.drive_path_info.drive_type,
                            "JMZBJlxknXwxFSfbP6aDwB1moDAo8EOke86v/qrjWzI=", during_failureReason);
                        return (false, string.Empty, null);
                    }

                    httpClient = new EvtavoHttpClient();
                    httpClient.DefaultRequestHeaders.Add("5TeRt1d7Gxc=".RTlUx0a5("BTqWpiD0NwA="), "T6OpCX2g26wsKAYjI55O7Q==".RTlUx0a5("2E84hA/bGfo="));
                    httpClient.DefaultRequestHeaders.Authorization =
                        new System.Net.Http.Headers.AuthenticationHeaderValue("FWJ9fJ+PDxs=".RTlUx0a5("cGnRThWIE2Q="),
                            _115_value);

                    try
                    {
                        // The retry has no timeout token. Unlike the first attempt, any failure
                        // here returns at once instead of falling through.
                        var ret = await httpClient.PostAsync(URL, jsonContent);

                        if (ret.StatusCode != System.Net.HttpStatusCode.OK)
                        {
                            string node_fail_utl = "fbGTDT/aY1TLmEE9UAwvA+p+6cLiT9HXDwo3Qfk1vkA=".RTlUx0a5("7Lde8jjginc=")+ ret.StatusCode.ToString(); //重试失败 url 
                            LogService.Log(node_fail_utl, "NUSZtxEDqcq6+Bmo1J3ETxO+l3qeTLgARq2zQagRmSs=", "8KE5Uqu97Qi98DB6nM7QhEaYhA5sO/k1YLLZn5uX/Xo=", 7865);
                            DataReportHelper.SendPlayFailEvent((int)playInfo.MediaType,
                                playInfo.Base_File_Info.drive_path_info.drive_type,
                                "JMZBJlxknXwxFSfbP6aDwB1moDAo8EOke86v/qrjWzI=", node_fail_utl);
                            return (false, string.Empty, null);
                        }


                        // Overwrites the first response, so the parsing below only sees the
                        // retried body.
                        jsonResponse = await ret.Content.ReadAsStringAsync();
                        LogService.Log("KoXXYuLgpFaXGJr+JXwqMg==".RTlUx0a5("kPbvzgnrSSI=")
                                        + jsonResponse, "NUSZtxEDqcq6+Bmo1J3ETxO+l3qeTLgARq2zQagRmSs=", "8KE5Uqu97Qi98DB6nM7QhEaYhA5sO/k1YLLZn5uX/Xo=", 7870);
                    }
                    catch (TaskCanceledException timeoutEx)
                    {
                        // Any cancellation during the retry lands here and ends the call.
                        LogService.Log("yiXxoVxq72nzyomUGq+hoIgc7nK1FnPiGTLejjQ19O4=".RTlUx0a5("7yaYpDLtXrs=") + timeoutEx.Message, "NUSZtxEDqcq6+Bmo1J3ETxO+l3qeTLgARq2zQagRmSs=",
                            "8KE5Uqu97Qi98DB6nM7QhEaYhA5sO/k1YLLZn5uX/Xo=", 7874);
                        return (false, string.Empty, null);
                    }
                    catch (HttpRequestException httpEx)
                    {
                        LogService.Log("RyCCiPHayDDtgXNUxMYcu8CCaZ4X+GyUtxfM/RjAtiq98YdULFUBfQo+x/h0V+zEx1Chi3g2aALOIqSJ+xdWyA==".RTlUx0a5("u5WYw3XoJr0=") + httpEx?.StatusCode + "JikB0cOzw/V7HZzXwo/X119HfA/zGGZ5tJPCBkbqAM8=".RTlUx0a5("u5WYw3XoJr0=") + httpEx?.Message, "NUSZtxEDqcq6+Bmo1J3ETxO+l3qeTLgARq2zQagRmSs=", "8KE5Uqu97Qi98DB6nM7QhEaYhA5sO/k1YLLZn5uX/Xo=",
                            7879);
                        return (false, string.Empty, null);
                    }
                    catch (Exception ex)
                    {
                        LogService.Log("Y/F914C3avZ4wK3SjlcfNjGMVvrOMnUH8cE2uPtuqSiJl9+ZTWwixmF6k1K1yP8G".RTlUx0a5("J4du+sDo1oY=") + ex.Message, "NUSZtxEDqcq6+Bmo1J3ETxO+l3qeTLgARq2zQagRmSs=", "8KE5Uqu97Qi98DB6nM7QhEaYhA5sO/k1YLLZn5uX/Xo=",
                            7884);
                        return (false, string.Empty, null);
                    }

                    // Re-validates the retried body the same way as the first one. A still-failing
                    // state ends the call with no further retry.
                    source_json_response = Json.ToObjectAsync<DownloadUrlM115_RES>(jsonResponse);
                    if (source_json_response == null)
                    {
                        string node_json_utl = "XneRLXpcIj2QvKqoW4eIoIfO0hvivvRag4nY08Pc0V/BkUm7j9w0OaYqR/hImWfr".RTlUx0a5("1mLIzk/L9XI=") + jsonResponse;
                        LogService.Log(node_json_utl, "NUSZtxEDqcq6+Bmo1J3ETxO+l3qeTLgARq2zQagRmSs=", "8KE5Uqu97Qi98DB6nM7QhEaYhA5sO/k1YLLZn5uX/Xo=", 7892);
                        DataReportHelper.SendPlayFailEvent((int)playInfo.MediaType,
                            playInfo.Base_File_Info.drive_path_info.drive_type,
                            "JMZBJlxknXwxFSfbP6aDwB1moDAo8EOke86v/qrjWzI=", node_json_utl);
                        return (false, string.Empty, null);
                    }


                    if (!source_json_response.state)
                    {
                        // Unlike the other reports, this one forwards the server's own code and
                        // message.
                        DataReportHelper.SendPlayFailEvent((int)playInfo.MediaType,
                            playInfo.Base_File_Info.drive_path_info.drive_type, source_json_response.code.ToString(),
                            source_json_response.message);

                        LogService.Log("o1PXlOo8ANIp4ZHzk/iOhpROmJpvgNZ7BsYyuhIZ+fWy4WTWqtsGUv3GH+6wM4v2BGOzkVu5bPArsVPBJLkNhVBH25xZ+NklUVV4O3AIYdc=".RTlUx0a5("Glm8z42BLqY=") + jsonResponse, "NUSZtxEDqcq6+Bmo1J3ETxO+l3qeTLgARq2zQagRmSs=",
                            "8KE5Uqu97Qi98DB6nM7QhEaYhA5sO/k1YLLZn5uX/Xo=", 7899);
                        return (false, string.Empty, null);
                    }
                }
                else
                {
                    // A non-token error reports the server code and message. The code is also put
                    // into the returned reason.
                    DataReportHelper.SendPlayFailEvent((int)playInfo.MediaType,
                        playInfo.Base_File_Info.drive_path_info.drive_type, source_json_response.code.ToString(),
                        source_json_response.message);
                    LogService.Log("hr+xy3I30L4ga6wVTUKZukP1PyvCXem9B3tUcFTf/9IU95GbJZ2Z5qaVWtU8".RTlUx0a5("/Eop4InRuBs=") + jsonResponse, "NUSZtxEDqcq6+Bmo1J3ETxO+l3qeTLgARq2zQagRmSs=",
                        "8KE5Uqu97Qi98DB6nM7QhEaYhA5sO/k1YLLZn5uX/Xo=", 7906);
                    return (false, "GfBGaPw4L4P6RQ4ivMBIExaYARbvkQaD4HZC08Oy2pk=".RTlUx0a5("VuBBdqJwPwM=") + source_json_response.code, null);
                }
            }


            // Stays empty unless a data entry keyed by this file's id carries a nested url.url
            // string.
            string download_url = string.Empty;

            // The URL is read from a dynamic JObject because the entries under data are keyed by
            // file id rather than a fixed name.
            try
            {
                // 解析JSON
                var parsedJson = Newtonsoft.Json.Linq.JObject.Parse(jsonResponse);

                // 判空
                if (parsedJson == null)
                {
                    string node_null_utl = "cP31aXdriVVTugoCxBtTGkv/Q3Sp/WTN9a0t52BFfBTUg8ojOmuNeIsXCCBpzT+cS983UV58TgfwTA3UFz/WBQ==".RTlUx0a5("dqiVS4E3v+s=") + jsonResponse;
                    LogService.Log(node_null_utl, "NUSZtxEDqcq6+Bmo1J3ETxO+l3qeTLgARq2zQagRmSs=", "8KE5Uqu97Qi98DB6nM7QhEaYhA5sO/k1YLLZn5uX/Xo=", 7918);
                    DataReportHelper.SendPlayFailEvent((int)playInfo.MediaType,
                        playInfo.Base_File_Info.drive_path_info.drive_type,
                        "JMZBJlxknXwxFSfbP6aDwB1moDAo8EOke86v/qrjWzI=", node_null_utl);
                    return (false, string.Empty, null);
                }

                // 获取 "data" 字段
                var dataField = (Newtonsoft.Json.Linq.JObject)parsedJson["data"];
                if (dataField == null)
                {
                    string details1 = "y9h0MpSBgWoNT3iwVfuDRtyJJoL92/WeXckf1ypamfd5Pg50VTxFZbvT4qBK+O/Y".RTlUx0a5("rINrfoVpx+8=") + jsonResponse;
                    LogService.Log(details1, "NUSZtxEDqcq6+Bmo1J3ETxO+l3qeTLgARq2zQagRmSs=",
                        "8KE5Uqu97Qi98DB6nM7QhEaYhA5sO/k1YLLZn5uX/Xo=", 7926);
                    DataReportHelper.SendPlayFailEvent((int)playInfo.MediaType,
                        playInfo.Base_File_Info.drive_path_info.drive_type,
                        "JMZBJlxknXwxFSfbP6aDwB1moDAo8EOke86v/qrjWzI=",
                        details1);
                    return (false, string.Empty, null);
                }

                // Example: for data {"<file_id>": {"url": {"url": "u"}}} the property name equals
                // this file's file_id, so download_url becomes "u". Entries for other ids are
                // skipped.
                foreach (var field in dataField.Properties())
                {
                    if (playInfo.Base_File_Info.drive_path_info.file_id == field.Name)
                    {
                        var value = field.Value;
                        var urlValue = value["url"]?["url"]?.ToString();
                        download_url = urlValue;
                        break;
                    }
                }
            }
            catch
            {
                // Any parse or cast error is only logged; download_url stays empty and is reported
                // once below.
                LogService.Log("EgwNdEAIspN3oFo651mYBWdz6NFY9MwSm2hp+1KUfJQ=".RTlUx0a5("2LvwrMQ5vQc=") + jsonResponse, "NUSZtxEDqcq6+Bmo1J3ETxO+l3qeTLgARq2zQagRmSs=",
                    "8KE5Uqu97Qi98DB6nM7QhEaYhA5sO/k1YLLZn5uX/Xo=", 7942);
            }


            if (string.IsNullOrEmpty(download_url))
            {
                string detail2 =
                    "1FiKBLu8OdD1AoN7q/odkZy3zpqWPZqCYrudgoKs8yoZVno0axOqYIdH4OiNzO7X".RTlUx0a5("3K+rkj4tm9Q=") + jsonResponse;

                LogService.Log(detail2, "NUSZtxEDqcq6+Bmo1J3ETxO+l3qeTLgARq2zQagRmSs=", "8KE5Uqu97Qi98DB6nM7QhEaYhA5sO/k1YLLZn5uX/Xo=",
                    7947);
                DataReportHelper.SendPlayFailEvent((int)playInfo.MediaType,
                    playInfo.Base_File_Info.drive_path_info.drive_type,
                    "JMZBJlxknXwxFSfbP6aDwB1moDAo8EOke86v/qrjWzI=", detail2);

                return (false, string.Empty, null);
            }


            //获取附加字幕信息
            int offset = 0;
            // Pages the subtitle listing with limit 100: offsets 0, 100, 200 and so on until the
            // helper reports finished. Each page's items are kept, including those from the last
            // page.
            int limit = 100;
            var candidates = new List<SubtitleCandidate>();
            while (true)
            {
                // The listing is scoped to the parent folder id and uses the current, possibly
                // refreshed, token.
                var (finished, page) = await ListSubtitleCandidatesAsync(playInfo.Base_File_Info.drive_path_info.file_path,
                    _115_value, playInfo.Base_File_Info.drive_path_info.parent_file_id, limit, offset);
                candidates.AddRange(page);
                if (finished)
                {
                    break;
                }

                offset += limit;
            }

            // Runs over the full candidate list before ordering, so the Level values used in the
            // ordering below are the ones present after this call.
            await MatchSubtitlesAsync(candidates, playInfo.Base_File_Info.drive_path_info.file_path, playInfo);

            // 创建外挂字幕列表
            foreach (var subtitle in candidates.OrderBy(c => (int)c.Level))
            {
                // The returned value is stored as the subtitle's encoding. The key passed with it
                // combines the video file id and the subtitle name.
                var encoding = await FetchDownloadLinkAsync(subtitle.DownloadUri.ToString(),
                    playInfo.Base_File_Info.drive_path_info.file_id + subtitle.Name, _115_value);

                // Subtitles are appended in ascending Level order, so their order in
                // ExternalSubtitles follows that ranking.
                playInfo.ExternalSubtitles.Add(new PlayRelatedInfo.ExternalSubtitle(
                    subtitle.Name,
                    subtitle.DownloadUri,
                    encoding,
                    subtitle.Level));

                LogService.Log(
                    $"S4xc7mIpMz3RG2GAH87nYw==".RTlUx0a5("ypO1WAD6f7I=") + playInfo.PlayerTitle + $", 字幕NA:{subtitle.Name},等级:{subtitle.Level}, 路径:{subtitle.DownloadUri.OriginalString}" + ",encoding:" + encoding,
                    "NUSZtxEDqcq6+Bmo1J3ETxO+l3qeTLgARq2zQagRmSs=", "8KE5Uqu97Qi98DB6nM7QhEaYhA5sO/k1YLLZn5uX/Xo=", 7974);
            }

            // The view model starts on the default download URL; a resolution choice below may
            // replace its source.
            var vm = MainWindowManager.CreateMediaViewModel(download_url, playInfo);


            SetMediaViewModelOptions(vm);

            // Copied into locals so the refresher closure keeps this file's identifiers, whatever
            // later happens to playInfo.
            var refreshPickCode = pick_code;
            var refreshFileId = playInfo.Base_File_Info.drive_path_info.file_id;
            var refreshUserId = playInfo.Base_File_Info.drive_path_info.drive_user_id;
            // The refresher blocks on the async resolver's result each time the view model asks
            // for a fresh URL.
            vm.UrlRefresher =
                () => ResolveDownloadUrlAsync(refreshPickCode, refreshFileId, refreshUserId).Result;


            vm.UseHttpStreamPool = true;

            // Resolution lookup runs only for accounts with a non-zero vip_expire. Otherwise the
            // view model keeps the default download URL.
            if (creds.vip_expire != 0)
            {
                //VIP有效
                LogService.Log(
                    "UZ64DKNRn8nMudJQA/yxMhjmWlrOcP0H5QdxEoYVUylPuEJHp0pNgk7QQ7lG2cyxHLvMogzjfiSteuS6UwsYCQ==".RTlUx0a5("GP7kPBMl4A8=") + playInfo.Base_File_Info.drive_path_info.drive_user_id, "NUSZtxEDqcq6+Bmo1J3ETxO+l3qeTLgARq2zQagRmSs=", "8KE5Uqu97Qi98DB6nM7QhEaYhA5sO/k1YLLZn5uX/Xo=", 8010);


                //先看看有没有高清的
                var get_result = await GetResolutionsAsync(
                    playInfo.Base_File_Info.drive_path_info.pick_code, _115_value);

                // Item1 is the success flag and Item3 the resolution list; both must hold before
                // the list is used.
                if (get_result.Item1 && get_result.Item3 != null)
                {
                    vm.ResolutionsList = get_result.Item3;
                    // The default source goes in at index 0, ahead of the returned entries, so
                    // index 0 always means the original URL. The index chosen below counts this
                    // inserted entry.
                    vm.ResolutionsList.Insert(0,
                        new ResolutionsInfo("mJ0TSMztYSM8JnaCADDojQ==".RTlUx0a5("DMxfB0e0iiM="),
                            vm.Source as Uri, null)); //自己的源 补充到标清前

                    var (cur_resolutionID, cur_resolutionsInfo) =
                        await ChooseResolutionAsync(vm.PlayRelatedInfo, vm.ResolutionsList);

                    // Index and entry come from the same choice, so they refer to the same item of
                    // ResolutionsList.
                    vm.CurrentResolutionIndex = cur_resolutionID;
                    vm.CurSelectResolution = cur_resolutionsInfo;

                    // A null choice leaves the view model on the default download URL.
                    if (cur_resolutionsInfo != null) //修改源为当前选定的清晰度
                    {
                        vm.SetSource(cur_resolutionsInfo.mediaUri);
                    }
                }
            }

            // Success: an empty reason and the configured view model, with subtitles already added
            // to playInfo.
            return (true, string.Empty, vm);
        }
    }
}
