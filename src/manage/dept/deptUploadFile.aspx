<%@ Page Language="C#" AutoEventWireup="true" Inherits="DsmsWebProject.manage.dept.deptUploadFile" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>部门图片</title></head>
<body>
<form id="form1" runat="server">
  <p>部门编号 <input type="text" id="deptNo" runat="server" />
     <input type="file" id="imgFile" accept="image/*" /> <input type="button" value="上传" onclick="uploadImage()" /></p>
  <ul id="imgList"></ul>
</form>
<script type="text/javascript">
  // The page talks to deptUploadFileHandler.ashx: fnc=get lists the images, add uploads one, del removes one.
  function handler(fnc) { return 'deptUploadFileHandler.ashx?fnc=' + fnc + '&deptNo=' + encodeURIComponent(document.getElementById('deptNo').value); }
  function send(method, url, body, done) {
    var xhr = new XMLHttpRequest();
    xhr.open(method, url);
    xhr.onload = function () { done(xhr.responseText); };
    xhr.send(body);
  }
  function showImages() {
    send('GET', handler('get'), null, function (text) {
      var list = document.getElementById('imgList');
      list.innerHTML = '';
      text.split('@').forEach(function (item) {
        if (item.indexOf('|') < 0) return;
        var parts = item.split('|'), li = document.createElement('li'), img = document.createElement('img'), del = document.createElement('a');
        img.src = parts[1]; img.alt = parts[0]; img.height = 80;
        del.href = '#'; del.textContent = '删除';
        del.onclick = function () { send('GET', handler('del') + '&imgUrl=' + encodeURIComponent(parts[1]), null, showImages); return false; };
        li.appendChild(img); li.appendChild(del); list.appendChild(li);
      });
    });
  }
  function uploadImage() {
    var file = document.getElementById('imgFile').files[0];
    if (!file) return;
    var data = new FormData();
    data.append('file', file);
    send('POST', handler('add'), data, showImages);
  }
  showImages();
</script>
</body>
</html>
