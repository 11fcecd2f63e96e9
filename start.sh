#!/usr/bin/env bash
# 启动后台：编译，启动 SQL Server 替身、mono-fastcgi-server4 与 nginx，打印登陆地址；Ctrl+C 结束全部。
# 端口与数据目录可由环境变量改：QCHAT_HTTP(8080) QCHAT_SQL(14330) QCHAT_FCGI(9000) QCHAT_DATA(data/)；
# QCHAT_NOBUILD=1 跳过编译。SQL端口不是14330时，在数据目录里建站点的链接副本，改写其 Web.config 的连接端口。
set -e
cd "$(dirname "$0")"
ROOT=$(pwd)
HTTP=${QCHAT_HTTP:-8080}
SQL=${QCHAT_SQL:-14330}
FCGI=${QCHAT_FCGI:-9000}
DATA=$(mkdir -p "${QCHAT_DATA:-data}" && cd "${QCHAT_DATA:-data}" && pwd)
if [ -z "$QCHAT_NOBUILD" ]; then
    dotnet build -nologo -v q QCHAT2010v4_Admin.csproj
    dotnet build -nologo -v q stubs/SqlServer/SqlServer.csproj
fi
WEB=$ROOT/site
if [ "$SQL" != 14330 ]; then
    WEB=$DATA/site
    rm -rf "$WEB" && mkdir -p "$WEB" site/App_Data && ln -s "$ROOT"/site/* "$WEB"/
    rm "$WEB/Web.config" && sed "s/127.0.0.1,14330/127.0.0.1,$SQL/" site/Web.config > "$WEB/Web.config"
fi
mkdir -p "$WEB/App_Data" "$DATA/nginx/temp"
sed "s/@HTTP@/$HTTP/; s/@FCGI@/$FCGI/; s#@WEB@#$WEB#" nginx.conf > "$DATA/nginx/nginx.conf"

pids=""
trap 'kill $pids 2>/dev/null; wait' EXIT
trap 'exit 0' INT TERM
wait_port() {
    for i in $(seq 1 120); do (exec 3<>/dev/tcp/127.0.0.1/$1) 2>/dev/null && return 0; sleep 0.5; done
    echo "端口 $1 未启动" >&2; exit 1
}
dotnet stubs/SqlServer/bin/Debug/net10.0/SqlServer.dll "$SQL" "$DATA/QCHAT.db" db/QCHAT.sql & pids="$pids $!"
wait_port "$SQL"
fastcgi-mono-server4 /applications=/:"$WEB" /socket=tcp:127.0.0.1:"$FCGI" & pids="$pids $!"
nginx -p "$DATA/nginx" -c "$DATA/nginx/nginx.conf" & pids="$pids $!"
wait_port "$FCGI"
wait_port "$HTTP"
echo "QCHAT 2010 后台管理已启动: http://127.0.0.1:$HTTP/Login.html"
wait
