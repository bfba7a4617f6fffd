<%@ Page Language="C#" %>
<%@ Import Namespace="Syvator.Utils" %>
<script runat="server">
    protected void Page_Load(object sender, EventArgs e) {
        // 保存后提示用户；带redirect参数时提示后转到首页
        if (Request.QueryString["redirect"] == "1") {
            MessageBox.Show("保存成功", "~/Default.aspx?id=1", RedircetType.Normal);
        } else {
            MessageBox.Show("保存成功");
        }
    }
</script>
<!DOCTYPE html>
<html>
<head><title>Syvator.Utils 示例</title></head>
<body>
    <form id="form1" runat="server">
        <p>MessageBox.Show 示例页面</p>
    </form>
</body>
</html>
