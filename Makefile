SHELL := /bin/bash
# make test: builds everything, serves a fresh copy of the site on its own ports, runs the tests.
# make start / make stop: the site on http://127.0.0.1:8080/ (sign-in: /manage/self/login.aspx),
# with the SQL Server stand-in on port 14330 and its database in .run/dsms.db.
.PHONY: build start stop test

build:
	dotnet build src/DsmsWebProject.csproj -nologo -v q
	dotnet build stubs/SqlServer -nologo -v q -o stubs/SqlServer/bin

start: build
	./host.sh start .run src 8080 9080 14330 .run/dsms.db

stop:
	./host.sh stop .run

test: build
	rm -rf .test-site && cp -r src .test-site
	sed -i 's/127.0.0.1,14330/127.0.0.1,14331/' .test-site/web.config
	rm -f .run/test/dsms.db
	./host.sh start .run/test .test-site 8081 9081 14331 .run/test/dsms.db
	dotnet test tests -nologo 2>&1 | tee .run/test/dotnet-test.log; status=$${PIPESTATUS[0]}; \
	./host.sh stop .run/test; \
	line=$$(grep -Eo 'Failed: +[0-9]+, Passed: +[0-9]+' .run/test/dotnet-test.log | tail -1); \
	echo "$$(echo "$$line" | grep -Eo 'Passed: +[0-9]+' | grep -Eo '[0-9]+' || echo 0) passed, $$(echo "$$line" | grep -Eo 'Failed: +[0-9]+' | grep -Eo '[0-9]+' || echo 0) failed"; \
	exit $$status
