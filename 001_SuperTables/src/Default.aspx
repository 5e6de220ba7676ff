<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Default.aspx.cs" Inherits="SuperTables._Default" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>运行统计报表</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:GridView ID="grid_Report" runat="server" />
    </form>
</body>
</html>
